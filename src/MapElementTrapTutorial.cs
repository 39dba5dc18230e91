/*
 * A one-shot tutorial zone for the host car. On first entry, if TutorialHelper reports the trap
 * tutorial as not done, it slows time and shows the Trap board. On exit it finishes that tutorial.
 * ToJson saves only the path and the transform.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

public class MapElementTrapTutorial : MapElement
{
    private bool IsTrigger = false;

    public override MapElementType type
    {
        get { return MapElementType.TrapTutorial; }
    }

    public override string resPathPrefix
    {
        get { return "Entities/MapElement/Trap/"; }
    }

    public override void Serialize(JsonData jsonData)
    {
        base.Serialize(jsonData);
    }

    public override JsonData ToJson()
    {
        JsonData jsonData = new JsonData();
        jsonData["path"] = resPathPrefix + name;
        jsonData["px"] = transform.localPosition.x;
        jsonData["py"] = transform.localPosition.y;
        jsonData["pz"] = transform.localPosition.z;
        jsonData["rx"] = transform.eulerAngles.x;
        jsonData["ry"] = transform.eulerAngles.y;
        jsonData["rz"] = transform.eulerAngles.z;
        jsonData["sx"] = transform.localScale.x;
        jsonData["sy"] = transform.localScale.y;
        jsonData["sz"] = transform.localScale.z;

        return jsonData;
    }

    public override float refz
    {
        get
        {
            return 999999;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // GetComponentInParent<CarHost> makes only the host car count.
        Car car = other.gameObject.GetComponentInParent<CarHost>();
        if (car)
        {
            if (!IsTrigger)
            {
                // IsTrigger is never reset, so the board shows at most once per element.
                IsTrigger = true;
                if (!TutorialHelper.GetTrapState())
                {
                    GameManager.getInstance().SlowTime(0.15f, 4);
                    GameManager.getInstance().GetGameScene().ShowTutorialBoard("Trap");
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        Car car = other.gameObject.GetComponentInParent<CarHost>();
        if (car)
        {
            // Runs on each host exit after the first entry, as long as the trap state still reads
            // false.
            if (IsTrigger && !TutorialHelper.GetTrapState())
            {
                GameManager.getInstance().GetGameScene().FinishTutorialTrap();
            }
        }
    }
}
