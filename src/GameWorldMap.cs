using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The root of the world: the player's car, the enemies and the level's objects.
/// </summary>
public class GameWorldMap : MonoBehaviour
{
    public CarHost mHost;
    private List<Car> mCars = new List<Car>();

    public void AddCar(Car car)
    {
        car.mGameWorldMap = this;
        mCars.Add(car);
        if (car.IsHost)
        {
            mHost = (CarHost)car;
        }
    }

    public void RemoveCar(Car car)
    {
        mCars.Remove(car);
        if (mHost == car)
        {
            mHost = null;
        }
    }

    /// <summary>
    /// The nearest living car within radius of position that is not the player's, or null.
    /// </summary>
    public Car GetHostTarget(Vector3 position, float radius)
    {
        Car target = null;
        float nearest = radius;
        foreach (Car car in mCars)
        {
            if (!car || car.IsHost || car.die)
            {
                continue;
            }
            float distance = Vector3.Distance(position, car.transform.position);
            if (distance <= nearest)
            {
                nearest = distance;
                target = car;
            }
        }
        return target;
    }

    /// <summary>
    /// Loads the level's JSON text from Resources: each record's "path" is an element prefab,
    /// placed under the map and set up from the record.
    /// </summary>
    public void LoadLevel(string jsonName)
    {
        TextAsset asset = Resources.Load<TextAsset>(jsonName);
        JsonData records = JsonMapper.ToObject(asset.text);
        Resources.UnloadAsset(asset);
        for (int i = 0; i < records.Count; i++)
        {
            MapElement element = YHUtils.Instantiate((string)records[i]["path"], transform).GetComponent<MapElement>();
            element.Serialize(records[i]);
            element.Enter();
        }
    }

    /// <summary>
    /// The level's elements as JSON, leaving out those made at runtime (NotToJson).
    /// </summary>
    public string LevelToJson()
    {
        JsonData records = new JsonData();
        records.SetJsonType(JsonType.Array);
        foreach (MapElement element in GetComponentsInChildren<MapElement>())
        {
            if (!element.NotToJson)
            {
                records.Add(element.ToJson());
            }
        }
        return records.ToJson();
    }
}
