using UnityEngine;

/// <summary>
/// An enemy car, made from an AITemplate record: its car, HPBase and the weapons its placements
/// (CarStuffTemplate keys in WL, WR, WF, WB and WT) name, at level 1.
/// </summary>
public class CarAI : Car
{
    public AITemplate mAITemplate;

    public static CarAI Create(AITemplate template, GameWorldMap map)
    {
        GameObject obj = YHUtils.Instantiate(template.car.PrefabsName, map.transform);
        CarAI car = obj.AddComponent<CarAI>();
        car.mAITemplate = template;
        car.HP = template.HPBase;
        car.Power = template.car.Power;
        map.AddCar(car);
        foreach (string key in new string[] { template.WL, template.WR, template.WF, template.WB, template.WT })
        {
            if (key != string.Empty)
            {
                car.Mount(CarStuffTemplate.Tem(key), 1);
            }
        }
        return car;
    }
}
