/*
 * Drives a turret weapon whose prefab root acts as a yaw axis. While this helper's trigger zone
 * holds it open, each LateUpdate asks the world map for a target within TargetRadius, hands it to
 * the Weapon_T230 on the attack-area child and turns the axis toward it. The child's timer deals
 * the damage and calls back here to play the muzzle effect, then uses a raycast to place a hit
 * effect where the shot meets the target's body. Closing clears the held target, which stops the
 * child's attacks.
 */
using UnityEngine;

public class Weapon_T230_Helper : WeaponHelper
{
    private Weapon_T230 mWeapon;

    private Transform FirePos;

    private Transform YAxis;

    /// <summary>
    /// Search radius for targets and length of the hit raycast; Init replaces it with the template
    /// value.
    /// </summary>
    private float TargetRadius = 100;

    protected override void Init()
    {
        base.Init();

        WeaponObj = YHUtils.Instantiate(mTemplate.PrefabsName, mSelfTrans.parent);
        WeaponSound = WeaponObj.GetComponent<WeaponSoundEffect>();

        YAxis = WeaponObj.transform;
        TargetRadius = mTemplate.TargetRadius;

        FirePos = YHUtils.FindGameObjectByName(WeaponObj, "FirePos").transform;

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

        mWeapon = YHUtils.FindGameObjectByNameInAllChildren(WeaponObj, mTemplate.AttackArea).AddComponent<Weapon_T230>();
        mWeapon.AddIgnoreObject(ignoreObject, this);
        mWeapon.AttackEffectCallback += AttackEffectCallback;
        RefreshAttributes();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        // A non-host helper does not open for AI cars, and the same filter on exit keeps their
        // leaving from closing it.
        if (!IsHost && other.transform.GetComponentInParent<CarAI>())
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

        if (!IsHost && other.transform.GetComponentInParent<CarAI>())
        {
            return;
        }

        DoClose();
    }

    private void AttackEffectCallback()
    {
        Transform effTF = GameManager.getInstance().PlayITOEffect(mTemplate.FireEffect, FirePos, 2);
        effTF.localRotation = Quaternion.Euler(GetVector3(mTemplate.FireRotate));

        Vector3 start = YAxis.position;
        // Aims one unit above the target's origin. The callback runs just before the child applies
        // damage, so BeAttackedCar is still set here.
        Vector3 dir = mWeapon.BeAttackedCar.transform.position + Vector3.up - start;
        RaycastHit hitInfo;
        // Only the CarBody layer counts; if nothing is hit within TargetRadius, the muzzle effect
        // plays with no hit effect.
        if (Physics.Raycast(start, dir, out hitInfo, TargetRadius, LayerMask.GetMask("CarBody")))
        {
            Debug.Log(hitInfo.transform.name);

            Transform effect = GameManager.getInstance().PlayITOEffect(mTemplate.HitEffect, mWeapon.BeAttackedCar.transform, 2);
            effect.position = hitInfo.point;
        }
    }

    private void LateUpdate()
    {
        if (Open)
        {
            // The target is picked again every frame, so it can change or become null between the
            // child's attacks, and a null target stops the child's timer from running.
            Car target = mGameWorldMap.GetHostTarget(YAxis.position, TargetRadius);
            mWeapon.BeAttackedCar = target;
            if (!target)
            {
                return;
            }

            // Only x and z are used, so height differences never tilt the aim.
            Vector2 selfPos = new Vector2(YAxis.position.x, YAxis.position.z);
            Vector2 targetPos = new Vector2(target.transform.position.x, target.transform.position.z);
            // Angle on the x–z plane from the target direction to +z; for example a target
            // straight along +x gives 90.
            float targetAngle = Vector2.SignedAngle(targetPos - selfPos, Vector2.up);
            // Eases toward the aim each frame at rate 8 per second rather than snapping; the lerp
            // factor above 1 on a long frame just snaps. The angle is in world space, so it sets the
            // world rotation whatever way the car faces.
            YAxis.rotation = Quaternion.Lerp(YAxis.rotation, Quaternion.Euler(0, targetAngle, 0), Time.deltaTime * 8);
        }
        else
        {
            // Clears the held target after closing, so no more hits land while the zone is shut.
            if (mWeapon.BeAttackedCar)
            {
                mWeapon.BeAttackedCar = null;
            }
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
        // A positive AIAP from InitAPByBase overrides the level-based attack power.
        mWeapon.AP = AIAP > 0 ? AIAP : GetAPByPower(mTemplate.AP, WeaponLevel);
        HP = GetFloat(mTemplate.HP, WeaponLevel);
        Power = GetFloat(mTemplate.Power, WeaponLevel);
    }
}
