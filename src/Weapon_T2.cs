/*
 * Weapon_T2_Helper builds a car weapon from its template and collects up to three fire points and
 * the fire rotations. It places the prefab and its detection zone, then adds Weapon_T2 to the
 * attack-area child, with four callbacks wired back to itself. A living car staying in the zone
 * opens the weapon (readyOn), and a qualifying exit schedules a close after ResumeTime that a car
 * still inside cancels on its next stay. While open, Weapon_T2 locks the first living car entering
 * its area, plays attackOn, and every CD seconds fires the effect callback and then damages the
 * car. The target leaving plays attackOff, and a kill closes the weapon at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Weapon_T2_Helper : WeaponHelper
{
    private Weapon_T2 mWeapon;
    private List<Transform> FirePoss = new List<Transform>();
    private List<Vector3> FireRotates = new List<Vector3>();

    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();

        Transform tf = null;
        for (int i = 0; i < 3; i++)
        {
            // Looks up FirePos01, FirePos02 and FirePos03; a missing one is skipped, so the list
            // may be shorter.
            tf = YHUtils.FindComponent<Transform>(WeaponObj, string.Format("FirePos{0:D2}", i + 1));
            if (tf)
            {
                FirePoss.Add(tf);
            }
        }

        // Each '_'-separated part becomes one rotation, though only the first is used when firing.
        string[] fs = mTemplate.FireRotate.Split('_');
        for (int i = 0; i < fs.Length; i++)
        {
            FireRotates.Add(GetVector3(fs[i]));
        }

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

        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T2>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
        // Must follow AddComponent, since it writes to mWeapon.
        RefreshAttributes();
        mWeapon.AttackOnAniCallback += AttackOnAniCallback;
        mWeapon.AttackOffAniCallback += AttackOffAniCallback;
        mWeapon.AttackOnEffCallback += AttackOnEffCallback;
        mWeapon.AttackCloseCallback += AttackCloseCallback;
    }

    public override void DisabledHelper()
    {
        mWeapon.enabled = false;
        // The host's looping hit sound stops with its weapon, as in CloseWeapon.
        SampleSound2D.StopEffect(WeaponSound.HitEffect);
        base.DisabledHelper();
    }

    /// <summary>
    /// Stay rather than Enter, so every physics step with a living car inside calls DoOpen and
    /// cancels any pending close.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }
        // Colliders without a Car parent and dead cars neither open nor schedule a close.
        Car tCar = other.transform.GetComponentInParent<Car>();
        if (!tCar || tCar.die)
        {
            return;
        }
        // CarAI is looked for on the collider's own object only, not on its parents as in the Car
        // lookup above.
        if (!IsHost && other.transform.GetComponent<CarAI>())
        {
            return;
        }
        DoOpen();
    }

    void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }
        Car tCar = other.transform.GetComponentInParent<Car>();
        if (!tCar || tCar.die)
        {
            return;
        }
        if (!IsHost && other.transform.GetComponent<CarAI>())
        {
            return;
        }
        // Every qualifying exit schedules a close, even if another car remains; that car's next
        // stay cancels it.
        Invoke("CloseWeapon", ResumeTime);
    }

    void CloseWeapon()
    {
        SampleSound2D.StopEffect(WeaponSound.HitEffect);
        DoClose();
    }


    public override void DoOpen()
    {
        // Also cancelled when already open, so the weapon stays up across a brief exit.
        CancelInvoke("CloseWeapon");
        if (!Open)
        {
            base.DoOpen();
            WeaponAni.SetTrigger("readyOn");
            Open = true;
            mWeapon.Open = Open;
        }
    }

    public override void DoClose()
    {
        if (Open)
        {
            base.DoClose();
            WeaponAni.SetTrigger("readyOff");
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
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }

    /// <summary>
    /// Runs from Weapon_T2.Update just before the damage, while BeAttackedCar is still set; it
    /// needs at least one fire point and one fire rotation.
    /// </summary>
    private void AttackOnEffCallback()
    {
        if (IsHost)
        {
            // Host only, and skipped when the sound is already playing, so repeated hits do not
            // stack it.
            if (WeaponSound.HitEffect != string.Empty && !SampleSound2D.IsEffectPlaying(WeaponSound.HitEffect))
            {
                Debug.Log(WeaponSound.HitEffect);
                SampleSound2D.PlayEffect(WeaponSound.HitEffect);
            }
        }
        Transform effTF = null;
        foreach(var item in FirePoss)
        {
            effTF = GameManager.getInstance().PlayITOEffect(mTemplate.FireEffect, item, 2f);
            effTF.localRotation = Quaternion.Euler(FireRotates[0]);
        }
        Transform hitTF = GameManager.getInstance().PlayITOEffect(mTemplate.HitEffect, mWeapon.BeAttackedCar.transform, 2f);
        // The ray runs from the first fire point along world +Z for up to 10 units on the CarBody
        // layer; on a miss the hit effect stays where it was spawned on the target.
        Ray ray = new Ray(FirePoss[0].position, new Vector3(0, 0, 1));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10, LayerMask.GetMask("CarBody")))
        {
            Debug.Log(hit.transform.name);
            hitTF.position = hit.point;
        }
    }

    private void AttackOnAniCallback()
    {
        WeaponAni.SetTrigger("attackOn");
    }

    private void AttackOffAniCallback()
    {
        WeaponAni.SetTrigger("attackOff");
    }

    /// <summary>
    /// Closes at once when the target dies, cancelling any pending delayed close and stopping
    /// the hit sound as that close would.
    /// </summary>
    private void AttackCloseCallback()
    {
        CancelInvoke("CloseWeapon");
        CloseWeapon();
    }
}

public class Weapon_T2 : MonoBehaviour
{
    private Vector3 AttackPosition = Vector3.zero;
    public bool Open = false;
    /// <summary>
    /// Holds one target; OnTriggerEnter refuses other cars until it is cleared.
    /// </summary>
    public Car BeAttackedCar;
    private List<GameObject> ignoreObjects = new List<GameObject>();
    private float mUpdateTime = 0;
    public float CD = 999;
    public float AP = 0;
    public Action AttackOnAniCallback;
    public Action AttackOffAniCallback;
    public Action AttackOnEffCallback;
    public Action AttackCloseCallback;
    private WeaponHelper mWeaponHelper;

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    /// <summary>
    /// Ignores box colliders, the own car, other colliders, dead cars and a second car while a
    /// target is held; it locks a target only while Open.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Car tCar = other.gameObject.GetComponentInParent<Car>();
        if (other as BoxCollider || ignoreObjects.Contains(other.gameObject) || !tCar || tCar.die || BeAttackedCar)
        {
            return;
        }

        if (Open)
        {
            Debug.Log("Enter:" + other.gameObject.name);
            AttackOnAniCallback();
            mUpdateTime = 0;
            BeAttackedCar = other.GetComponentInParent<Car>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        // Fires before the ignore check, so any non-box exit, including the car's own collider or
        // a car other than the target, plays attackOff.
        AttackOffAniCallback();
        if (ignoreObjects.Contains(other.gameObject))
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
    }

    void Update()
    {
        if (BeAttackedCar)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime > CD)
            {
                // The overshoot carries over: with CD 1, a frame reaching 1.1 fires and keeps 0.1.
                mUpdateTime -= CD;
                AttackOnEffCallback();
                BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);
                if (BeAttackedCar.die)
                {
                    // Cleared first, so the target slot is already empty when the helper closes
                    // the weapon.
                    BeAttackedCar = null;
                    AttackCloseCallback();
                }
            }
        }
    }
}
