/*
 * Sets up a flame weapon. The prefab's FirePos01 to FirePos03 children that exist become muzzle
 * points, and FireRotate gives the effect rotations for a target on the left or on the right. This
 * helper's trigger keeps the weapon open while a live car stays in the zone and schedules a close
 * ResumeTime seconds after one leaves. The Weapon_T3 on the attack-area child picks the target and
 * times the hits. It calls back here for animations, effects and the host's hit sound, and for an
 * immediate close when its target dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon_T3_Helper : WeaponHelper
{
    private Weapon_T3 mWeapon;

    private List<Transform> FirePoss = new List<Transform>();

    private List<Vector3> FireRotates = new List<Vector3>();

    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();
        Transform firePos = null;
        for (int i = 0; i < 3; i++)
        {
            // Names are zero-padded to two digits, such as FirePos01, and missing ones are
            // skipped, so the list may hold fewer than three.
            firePos = YHUtils.FindComponent<Transform>(WeaponObj, string.Format("FirePos{0:D2}",i+1));
            if (firePos)
            {
                FirePoss.Add(firePos);                
            }
        }

        // AttackOnEffCallback reads index 0 for a target on the left and index 1 for one on the
        // right.
        string[] rotates = mTemplate.FireRotate.Split('_');
        for (int i = 0; i < rotates.Length; i++)
        {
            FireRotates.Add(GetVector3(rotates[i]));
        }

        ResumeTime = mTemplate.ResumeTime;
        Duration = GetFloat(mTemplate.Duration, WeaponLevel);
        {
            string[] tem = mCarStuffInfo.Trans.Split('_');
            WeaponObj.transform.localPosition = GetVector3(tem[0]);
            WeaponObj.transform.localRotation = Quaternion.Euler(GetVector3(tem[1]));
            WeaponObj.transform.localScale = GetVector3(tem[2]);
        }
        {
            string[] tem = mCarStuffInfo.Zone.Split('_');
            mSelfTrans.localPosition = GetVector3(tem[0]);
            mSelfTrans.localRotation = Quaternion.Euler(GetVector3(tem[1]));
            mSelfTrans.localScale = GetVector3(tem[2]);
        }

        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T3>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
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
    /// Using Stay rather than Enter re-opens the weapon on every physics step while a live car is
    /// inside, which also keeps cancelling any pending close.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        Car tCar = other.GetComponentInParent<Car>();
        if (!tCar || tCar.die || (!IsHost && other.GetComponent<CarAI>()))
        {
            return;
        }

        DoOpen();
    }

    private void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        Car tCar = other.GetComponentInParent<Car>();
        if (!tCar || tCar.die || (!IsHost && other.GetComponent<CarAI>()))
        {
            return;
        }

        // The close is delayed by ResumeTime, and DoOpen cancels it if a car is sensed again
        // first.
        Invoke("CloseWeapon", ResumeTime);
    }

    private void CloseWeapon()
    {
        SampleSound2D.StopEffect(WeaponSound.HitEffect);
        DoClose();
    }

    private void AttackOnEffCallback()
    {
        //根据英雄的攻击方向，决定两边火焰的方向，保证两边左右，产生一定的角度。
        //weapon模型的方向z，更改特效的方向
        float HostX = IsHost ? mHost.transform.position.x : mCarTrans.position.x;
        // Example: a host at x 2 and a target at x −1 give isLeft true, so the fire effects take
        // FireRotates[0] and the ray below points along −x.
        bool isLeft = HostX > mWeapon.BeAttackedCar.transform.position.x;

        if (IsHost)
        {
            // The sound plays only for the host and is not restarted while it is still playing;
            // CloseWeapon and DisabledHelper stop it.
            if (WeaponSound.HitEffect != string.Empty && !SampleSound2D.IsEffectPlaying(WeaponSound.HitEffect))
            {
                Debug.Log(WeaponSound.HitEffect);
                SampleSound2D.PlayEffect(WeaponSound.HitEffect);
            }
        }

        Transform effTF = null;
        foreach (var item in FirePoss)
        {
            effTF = GameManager.getInstance().PlayITOEffect(mTemplate.FireEffect, item, 2);
            effTF.localRotation = Quaternion.Euler(isLeft ? FireRotates[0] : FireRotates[1]);
        }

        // The hit effect starts on the target's transform and moves to the ray's hit point only if
        // the 10-unit ray from the first muzzle meets a CarBody collider.
        Transform effect = GameManager.getInstance().PlayITOEffect(mTemplate.HitEffect, mWeapon.BeAttackedCar.transform, 2);

        Ray ray = new Ray(FirePoss[0].position,
            isLeft? new Vector3(-1,0, 0) :new Vector3(1,0, 0));
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 10, LayerMask.GetMask("CarBody")))
        {
            Debug.Log(hitInfo.transform.name);

            effect.position = hitInfo.point;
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

    private void AttackCloseCallback()
    {
        // The target died, so any close already scheduled by an exit is dropped and the weapon
        // closes at once.
        CancelInvoke("CloseWeapon");
        CloseWeapon();
    }

    public override void DoOpen()
    {
        // Cancelled even when already open, so a car staying in the zone overrides a close
        // scheduled by another car's exit.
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

    private void RefreshAttributes()
    {
        mWeapon.CD = GetFloat(mTemplate.CD, WeaponLevel);
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }
}
