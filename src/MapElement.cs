using UnityEngine;
using LitJson;

public enum MapElementType
{
    Tank,
    Terminal,
    Trap,
    TrapTutorial,
}

/// <summary>
/// A level object, loaded by GameWorldMap from a level's JSON record (its prefab path, then its
/// transform and settings) and saved back with ToJson.
/// </summary>
public abstract class MapElement : MonoBehaviour
{
    // Set on elements made at runtime, which are not saved with the level.
    public bool NotToJson = false;

    public abstract MapElementType type { get; }

    public abstract string resPathPrefix { get; }

    /// <summary>
    /// Reads the transform: position px, py, pz, Euler angles rx, ry, rz and scale sx, sy, sz.
    /// </summary>
    public virtual void Serialize(JsonData jsonData)
    {
        transform.localPosition = new Vector3((float)(double)(jsonData["px"]), (float)(double)(jsonData["py"]), (float)(double)(jsonData["pz"]));
        transform.localRotation = Quaternion.Euler((float)(double)(jsonData["rx"]), (float)(double)(jsonData["ry"]), (float)(double)(jsonData["rz"]));
        transform.localScale = new Vector3((float)(double)(jsonData["sx"]), (float)(double)(jsonData["sy"]), (float)(double)(jsonData["sz"]));
    }

    public virtual JsonData ToJson()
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

    /// <summary>
    /// Called once the element is loaded into the level.
    /// </summary>
    public virtual void Enter()
    {
    }

    /// <summary>
    /// The z the element is placed at along the road.
    /// </summary>
    public virtual float refz
    {
        get { return transform.localPosition.z; }
    }
}
