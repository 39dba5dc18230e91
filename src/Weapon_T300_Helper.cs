using UnityEngine;

/// <summary>
/// Weapon that takes the car entering its zone as its target; Weapon_T300 starts the attack
/// animation every CD seconds, and the hit lands when the animation's event arrives.
/// </summary>
public class Weapon_T300_Helper : WeaponHelper
{
    private Weapon_T300 mWeapon;

    private System.Action mAttackCallback;

    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponAni = WeaponObj.GetComponent<Animator>();
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();
        WeaponObj.AddComponent<Weapon_T300_Event>().mHelper = this;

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

        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T300>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
        mWeapon.AttackOnAnimation = AttackOnAnimation;
        RefreshAttributes();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other as BoxCollider || other.gameObject == ignoreObject)
        {
            return;
        }

        // Without the host, AI cars do not take other AI cars as targets.
        Car car = other.GetComponentInParent<Car>();
        if (!car || car.die || (!IsHost && car as CarAI))
        {
            return;
        }

        DoOpen();
        mWeapon.BeAttackedCar = car;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        if (mWeapon.BeAttackedCar == other.GetComponentInParent<Car>())
        {
            mWeapon.BeAttackedCar = null;
            DoClose();
        }
    }

    /// <summary>
    /// Plays the attack; the callback deals the hit when the animation's event arrives.
    /// </summary>
    private void AttackOnAnimation(System.Action callback)
    {
        mAttackCallback = callback;
        WeaponAni.SetTrigger("attackOn");
    }

    /// <summary>
    /// The attack clip's animation event, handed on from the model; the callback lands the hit
    /// only if the target the attack started on is still held.
    /// </summary>
    public void AttackEvent()
    {
        System.Action callback = mAttackCallback;
        mAttackCallback = null;
        if (callback != null)
        {
            callback();
        }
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
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }
}
