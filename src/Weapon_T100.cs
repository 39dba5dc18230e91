/*
 * Weapon_T100_Helper places the weapon prefab and its zone like the other helpers, but it has no
 * zone trigger handlers. RefreshAttributes creates the Weapon_T100 attack area only once the
 * computed AP is positive, and opens it straight away. Weapon_T100 then hits a car once when it
 * enters the area while open and off cooldown, and only an exit re-arms it for the next entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Weapon_T100_Helper : WeaponHelper
{
    private Weapon_T100 mWeapon;
    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();

        ResumeTime = mTemplate.ResumeTime;
        Duration = GetFloat(mTemplate.Duration, WeaponLevel);

        string[] ts = mCarStuffInfo.Trans.Split('_');
        WeaponObj.transform.localPosition = GetVector3(ts[0]);
        WeaponObj.transform.localRotation = Quaternion.Euler(GetVector3(ts[1]));
        WeaponObj.transform.localScale = GetVector3(ts[2]);

        string[] zs = mCarStuffInfo.Zone.Split('_');
        mSelfTrans.localPosition = GetVector3(zs[0]);
        mSelfTrans.localRotation = Quaternion.Euler(GetVector3(zs[1]));
        mSelfTrans.localScale = GetVector3(zs[2]);

        RefreshAttributes();
    }

    /// <summary>
    /// mWeapon exists only after RefreshAttributes has seen ap &gt; 0; before that, there is no
    /// attack area to stop.
    /// </summary>
    public override void DisabledHelper()
    {
        if (mWeapon)
        {
            mWeapon.enabled = false;
        }
        base.DisabledHelper();
    }

    /// <summary>
    /// Touches mWeapon, so RefreshAttributes must already have created it; that method calls this
    /// only afterwards.
    /// </summary>
    public override void DoOpen()
    {
        if (!Open)
        {
            base.DoOpen();
            Open = true;
            mWeapon.Open = Open;
        }
    }

    public override void DoClose()
    {
        if (Open)
        {
            base.DoClose();
            Open = false;
            mWeapon.Open = Open;
        }
    }

    public override void AddLevel()
    {
        base.AddLevel();
        WeaponLevel++;
        RefreshAttributes();
    }

    public override void InitAPByBase(float aiAP)
    {
        base.InitAPByBase(aiAP);
        WeaponLevel = 1;
        AIAP = aiAP;
        RefreshAttributes();
    }

    void RefreshAttributes()
    {
        // A positive AI AP wins over the template value, as in the other helpers.
        float ap = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
        // With ap at zero or below there is no attack area and the weapon stays closed; a later
        // AddLevel or InitAPByBase that yields a positive ap creates and opens it then.
        if (ap > 0)
        {
            // Created once; later refreshes only update CD and AP.
            if (!mWeapon)
            {
                mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T100>();
                mWeapon.AddIgnoreObject(ignoreObject, this);
            }
            mWeapon.CD = GetFloat(mTemplate.CD, WeaponLevel);
            mWeapon.AP = ap;
            DoOpen();
        }
    }
}

public class Weapon_T100 : MonoBehaviour
{
    public bool Open = false;
    public Car BeAttackedCar;
    private List<GameObject> ignoreObjects = new List<GameObject>();
    private float mUpdateTime = 0;
    public float CD = 999;
    public float AP = 0;
    private bool AttackOnce = false;
    private WeaponHelper mWeaponHelper;

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    void OnTriggerEnter(Collider other)
    {
        if (ignoreObjects.Contains(other.gameObject))
        {
            return;
        }

        Debug.Log("Enter:" + other.gameObject.name);
        // With CD 2, a hit sets the cooldown to 2 and blocks further hits; the next hit needs an
        // exit to clear AttackOnce and 2 seconds of countdown in Update.
        if (Open && !AttackOnce && mUpdateTime <= 0)
        {
            AttackOnce = true;
            mUpdateTime = CD;
            BeAttackedCar = other.GetComponentInParent<Car>();
            BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (ignoreObjects.Contains(other.gameObject))
        {
            return;
        }

        Debug.Log("Exit:" + other.gameObject.name);
        if (AttackOnce)
        {
            AttackOnce = false;
        }
        // Any exit that is not ignored clears the target and re-arms, whichever collider leaves.
        BeAttackedCar = null;
    }

    void Update()
    {
        if (mUpdateTime > 0)
        {
            mUpdateTime -= Time.deltaTime;
        }
    }
}
