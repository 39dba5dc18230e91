using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Base of every weapon helper. The helper sits on the weapon's trigger zone under the car; its
/// Init loads the weapon model and sets up the attack area.
/// </summary>
public class WeaponHelper : MonoBehaviour
{
    public WeaponTemplate mTemplate;
    public CarStuffTemplate mCarStuffInfo;
    protected Transform mSelfTrans;
    public GameObject WeaponObj;
    public Animator WeaponAni;
    public WeaponSoundEffect WeaponSound;
    public float ResumeTime;
    public float Duration;
    public float HP;
    public float Power;
    public bool Open = false;
    public bool IsHost = false;
    public int WeaponLevel = 1;
    public float AIAP = 0;
    // The owner's collider object, which the attack area never hits.
    protected GameObject ignoreObject;
    protected CarHost mHost;
    protected Transform mCarTrans;
    protected GameWorldMap mGameWorldMap;

    /// <summary>
    /// Creates the helper named by the weapon's Helper column (T1 gives Weapon_T1_Helper) on a new
    /// trigger zone under the car, at the given level, and runs its Init.
    /// </summary>
    public static WeaponHelper Create(Car car, CarStuffTemplate info, int level)
    {
        GameObject zone = new GameObject(info.key);
        zone.transform.SetParent(car.transform, false);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        WeaponHelper helper = (WeaponHelper)zone.AddComponent(Type.GetType("Weapon_" + info.Weapon.Helper + "_Helper"));
        helper.mTemplate = info.Weapon;
        helper.mCarStuffInfo = info;
        helper.WeaponLevel = level;
        helper.IsHost = car.IsHost;
        helper.ignoreObject = car.gameObject;
        helper.mCarTrans = car.transform;
        helper.mGameWorldMap = car.mGameWorldMap;
        helper.mHost = car.mGameWorldMap.mHost;
        helper.Init();
        return helper;
    }

    protected virtual void Init()
    {
        mSelfTrans = transform;
    }

    public virtual void DoOpen()
    {
    }

    public virtual void DoClose()
    {
    }

    public virtual void AddLevel()
    {
    }

    public virtual void InitAPByBase(float aiAP)
    {
    }

    /// <summary>
    /// Closes the weapon and stops the helper; the overrides stop the attack area first.
    /// </summary>
    public virtual void DisabledHelper()
    {
        DoClose();
        enabled = false;
    }

    /// <summary>
    /// Values hold one entry per level, separated by ","; a level past the last entry keeps the
    /// last one.
    /// </summary>
    public static float GetFloat(string values, int level)
    {
        string[] vs = values.Split(',');
        float ret;
        float.TryParse(vs[Math.Clamp(level, 1, vs.Length) - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out ret);
        return ret;
    }

    /// <summary>
    /// The attack value of the level, from the weapon's AP column.
    /// </summary>
    public static float GetAPByPower(string values, int level)
    {
        return GetFloat(values, level);
    }

    /// <summary>
    /// Parses "x,y,z".
    /// </summary>
    public static Vector3 GetVector3(string value)
    {
        string[] vs = value.Split(',');
        return new Vector3(float.Parse(vs[0], CultureInfo.InvariantCulture), float.Parse(vs[1], CultureInfo.InvariantCulture), float.Parse(vs[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Removes the weapon model with the helper's zone.
    /// </summary>
    public void Remove()
    {
        Destroy(WeaponObj);
        Destroy(gameObject);
    }
}
