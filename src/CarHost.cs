using UnityEngine;

/// <summary>
/// The player's car: built from a HostTemplate with the weapons equipped for the FR, LR and T
/// slots, each mounted on its sides at the level saved for it.
/// </summary>
public class CarHost : Car
{
    public HostTemplate mHostTemplate;
    private WeaponHelper mFront;
    private WeaponHelper mRear;
    private WeaponHelper mLeft;
    private WeaponHelper mRight;
    private WeaponHelper mTop;
    private bool mJustShow = false;

    public static CarHost Create(HostTemplate template, GameWorldMap map)
    {
        GameObject obj = YHUtils.Instantiate(template.car.PrefabsName, map.transform);
        CarHost car = obj.AddComponent<CarHost>();
        car.IsHost = true;
        car.mHostTemplate = template;
        map.AddCar(car);
        car.RefreshWeapon(CarStuffsHelper.GetUsedFR(), "FR");
        car.RefreshWeapon(CarStuffsHelper.GetUsedLR(), "LR");
        car.RefreshWeapon(CarStuffsHelper.GetUsedT(), "T");
        return car;
    }

    /// <summary>
    /// A car only on show: its weapons, and any mounted later, stay disabled.
    /// </summary>
    public bool JustShow
    {
        get { return mJustShow; }
        set
        {
            mJustShow = value;
            if (mJustShow)
            {
                foreach (WeaponHelper helper in mWeapons)
                {
                    helper.DisabledHelper();
                }
            }
        }
    }

    public GameObject CarWheels
    {
        get { return YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CarWheels"); }
    }

    /// <summary>
    /// Puts weapon index on a slot: FR is front and rear, LR left and right, T the top.
    /// </summary>
    public void RefreshWeapon(int index, string slot)
    {
        if (slot == "FR")
        {
            mFront = ReplaceWeapon(mFront, mHostTemplate.WF, index);
            mRear = ReplaceWeapon(mRear, mHostTemplate.WB, index);
        }
        else if (slot == "LR")
        {
            mLeft = ReplaceWeapon(mLeft, mHostTemplate.WL, index);
            mRight = ReplaceWeapon(mRight, mHostTemplate.WR, index);
        }
        else if (slot == "T")
        {
            mTop = ReplaceWeapon(mTop, mHostTemplate.WT, index);
        }
        RefreshAttributes();
    }

    private WeaponHelper ReplaceWeapon(WeaponHelper old, string side, int index)
    {
        if (old)
        {
            mWeapons.Remove(old);
            old.Remove();
        }
        CarStuffTemplate info = CarStuffTemplate.Tem(side, index);
        WeaponHelper helper = Mount(info, info != null && info.Weapon != null ? CarStuffsHelper.GetLevel(info.Weapon.key) : 1);
        if (helper && mJustShow)
        {
            helper.DisabledHelper();
        }
        return helper;
    }

    public void AddWeaponLevelFront() { AddWeaponLevel(mFront); }

    public void AddWeaponLevelRear() { AddWeaponLevel(mRear); }

    public void AddWeaponLevelLeft() { AddWeaponLevel(mLeft); }

    public void AddWeaponLevelRight() { AddWeaponLevel(mRight); }

    public void AddWeaponLevelTop() { AddWeaponLevel(mTop); }

    private void AddWeaponLevel(WeaponHelper helper)
    {
        if (helper)
        {
            helper.AddLevel();
            RefreshAttributes();
        }
    }

    /// <summary>
    /// HP is the car's HP times HPScale, Power the car's Power, each plus the mounted weapons'.
    /// </summary>
    private void RefreshAttributes()
    {
        HP = mHostTemplate.car.HP * mHostTemplate.HPScale;
        Power = mHostTemplate.car.Power;
        foreach (WeaponHelper helper in mWeapons)
        {
            HP += helper.HP;
            Power += helper.Power;
        }
    }
}
