/*
 * Sets up a T200 weapon: it instantiates the prefab beside this helper, places both the prefab and
 * this helper's trigger zone from config strings, and adds a Weapon_T200 to the prefab's
 * attack-area child. This helper's own trigger opens and closes the weapon and faces its animation
 * toward the side the intruder came from. The child component lands the hits and calls back here
 * for the hit effect. Level and AI power feed RefreshAttributes, which pushes CD and AP into the
 * child.
 */
using UnityEngine;

public class Weapon_T200_Helper : WeaponHelper
{
    private Weapon_T200 mWeapon;
    bool isLeft = false;

    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();

        ResumeTime = mTemplate.ResumeTime;
        Duration = GetFloat(mTemplate.Duration, WeaponLevel);
        {
            // Trans holds position, Euler rotation and scale joined by '_', in that order; Zone
            // below is read the same way.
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

        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T200>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
        mWeapon.AttackEffectCallback += AttackEffectCallback;
        RefreshAttributes();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Parsed as (not host and an AI car) or a box collider, so box colliders are always
        // skipped and AI cars only on a non-host helper.
        if (!IsHost && other.transform.GetComponentInParent<CarAI>() || other as BoxCollider)
        {
            return;
        }

        // Example: a helper at x 5 and an intruder at x 3 give isLeft true, which DoOpen uses to
        // mirror the animation.
        isLeft = transform.position.x > other.transform.position.x;

        DoOpen();
    }

    private void OnTriggerExit(Collider other)
    {
        // Same filter as on entry, so an AI car leaving cannot close a weapon it could not open.
        if (!IsHost && other.transform.GetComponentInParent<CarAI>() || other as BoxCollider)
        {
            return;
        }

        DoClose();
    }

    private void AttackEffectCallback(Vector3 pos)
    {
        Transform effect = GameManager.getInstance().PlayITOEffect(mTemplate.HitEffect, mHost.transform, 2);
        effect.position = pos;
    }

    public override void DisabledHelper()
    {
        mWeapon.enabled = false;
        base.DisabledHelper();
    }

    public override void DoOpen()
    {
        if (!Open)
        {
            base.DoOpen();
            Open = true;
            mWeapon.Open = Open;

            WeaponAni.SetTrigger("attackOn");

            Vector3 sc = WeaponAni.transform.localScale;
            // Taking the absolute value first leaves the sign set only by isLeft, so repeated
            // opens never flip it twice.
            sc.x = Mathf.Abs(sc.x) * (isLeft ? -1 : 1);
            WeaponAni.transform.localScale = sc;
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

    private void RefreshAttributes()
    {
        mWeapon.CD = GetFloat(mTemplate.CD, WeaponLevel);
        // A positive AIAP set through InitAPByBase overrides the level-based attack power.
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }
}
