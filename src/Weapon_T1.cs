/*
 * Weapon_T1_Helper builds a car weapon from its template. It instantiates the prefab, places the
 * prefab and its own detection zone from '_'-separated position, rotation and scale strings, and
 * adds Weapon_T1 to the named attack-area child. The zone trigger opens the weapon and closes it
 * ResumeTime after the last counted collider leaves. While open, Weapon_T1 holds one car that
 * stays in its area and damages it every CD seconds. A kill calls back into the helper's Close,
 * scheduling the same delayed close, and level or AI AP changes recompute CD, AP, HP and Power.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Weapon_T1_Helper : WeaponHelper
{
    private Weapon_T1 mWeapon;
    // Colliders in the zone that opened it; the close waits for the last of them to leave.
    private int mInsideCount = 0;
    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();

        ResumeTime = mTemplate.ResumeTime;
        Duration = GetFloat(mTemplate.Duration, WeaponLevel);

        // Trans and Zone must each split into at least three parts, or the indexing throws.
        string[] ts = mCarStuffInfo.Trans.Split('_');
        WeaponObj.transform.localPosition = GetVector3(ts[0]);
        WeaponObj.transform.localRotation = Quaternion.Euler(GetVector3(ts[1]));
        WeaponObj.transform.localScale = GetVector3(ts[2]);

        string[] zs = mCarStuffInfo.Zone.Split('_');
        mSelfTrans.localPosition = GetVector3(zs[0]);
        mSelfTrans.localRotation = Quaternion.Euler(GetVector3(zs[1]));
        mSelfTrans.localScale = GetVector3(zs[2]);

        // Must follow the instantiation above, and RefreshAttributes must come after it because it
        // writes to mWeapon.
        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T1>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
        mWeapon.mTemplate = mTemplate;
        mWeapon.ReadyOffAction += Close;
        RefreshAttributes();
    }

    public override void DisabledHelper()
    {
        mWeapon.enabled = false;
        base.DisabledHelper();
    }

    void OnTriggerEnter(Collider other)
    {
        // These filters match OnTriggerExit exactly, so every counted entry has a counted exit:
        // non-host weapons skip AI cars and host weapons skip box colliders.
        if (!IsHost && other.transform.GetComponentInParent<CarAI>())
        {
            return;
        }
        if (IsHost && other as BoxCollider)
        {
            return;
        }
        mInsideCount++;
        DoOpen();
    }

    void OnTriggerExit(Collider other)
    {
        if (!IsHost && other.transform.GetComponentInParent<CarAI>())
        {
            return;
        }
        if (IsHost && other as BoxCollider)
        {
            return;
        }
        // With two colliders inside the count is 2; the first exit leaves 1 and returns, and the
        // second reaches 0 and schedules the close.
        if (--mInsideCount > 0)
        {
            return;
        }
        Close();
    }

    void Close()
    {
        Invoke("CloseWeapon", ResumeTime);
    }

    void CloseWeapon()
    {
        DoClose();
    }

    public override void DoOpen()
    {
        // Cancelled even when already open, so re-entering during ResumeTime keeps the weapon up;
        // Open is copied to mWeapon, which locks targets only while it is true.
        CancelInvoke("CloseWeapon");
        if (!Open)
        {
            base.DoOpen();
            WeaponAni.SetTrigger("attackOn");
            Open = true;
            mWeapon.Open = Open;
        }
    }

    public override void DoClose()
    {
        if (Open)
        {
            base.DoClose();
            WeaponAni.SetTrigger("attackOff");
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
        mWeapon.CD = GetFloat(mTemplate.CD, WeaponLevel);
        // A positive AI AP from InitAPByBase replaces the template AP at every level.
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }
}

public class Weapon_T1 : MonoBehaviour
{
    public bool Open = false;
    /// <summary>
    /// One target at a time; OnTriggerStay will not replace it until an exit or a kill clears it.
    /// </summary>
    private Car BeAttackedCar;
    public WeaponTemplate mTemplate;
    private List<GameObject> ignoreObjects = new List<GameObject>();
    private float mUpdateTime = 0;
    public float CD = 999;
    public float AP = 0;

    public Action ReadyOffAction;
    private WeaponHelper mWeaponHelper;
    private Transform AttackParticle = null;

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    /// <summary>
    /// Stay rather than Enter lets a car already inside be locked on the first physics step after
    /// Open turns true.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (ignoreObjects.Contains(other.gameObject) || other as BoxCollider || BeAttackedCar)
        {
            return;
        }

        Debug.Log("Enter:" + other.gameObject.name);
        if (Open)
        {
            // Reset so the first hit lands one full CD after locking.
            mUpdateTime = 0;
            BeAttackedCar = other.GetComponentInParent<Car>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (ignoreObjects.Contains(other.gameObject) || other as BoxCollider)
        {
            return;
        }

        Debug.Log("Exit:" + other.gameObject.name);
        // Another car leaving keeps the held target.
        if (other.GetComponentInParent<Car>() != BeAttackedCar)
        {
            return;
        }
        BeAttackedCar = null;
        if (AttackParticle)
        {
            AttackParticle.GetComponent<ParticleSystem>().Stop(true);
        }
    }

    void Update()
    {
        if (BeAttackedCar)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime > CD)
            {
                // The overshoot carries over: with CD 0.5, a frame reaching 0.52 hits and keeps
                // 0.02, so the rate stays one hit per CD.
                mUpdateTime -= CD;
                if (!AttackParticle)
                {
                    // Created once under the parent and reused for later hits.
                    AttackParticle = GameManager.getInstance().PlayITOEffect(mTemplate.HitEffect, transform.parent, -1);
                }
                AttackParticle.GetComponent<ParticleSystem>().Play(true);
                AttackParticle.position = transform.position;
                BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);
                if (BeAttackedCar.die)
                {
                    // ReadyOffAction is called without a null check; the helper subscribes Close
                    // in Init.
                    ReadyOffAction();
                    if (AttackParticle)
                    {
                        AttackParticle.GetComponent<ParticleSystem>().Stop(true);
                    }
                    BeAttackedCar = null;
                }
            }
        }
    }
}
