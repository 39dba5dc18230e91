/*
 * Attacks the held car on a CD rhythm but routes each hit through AttackOnAnimation, which
 * receives the damage step as a callback to run when the animation allows. SetAdditionTime
 * preloads the timer: with CD 3 and t 1, the first attack starts once more than 2 further seconds
 * have passed. The timer carries over between targets and keeps its overshoot after each attack.
 */
using UnityEngine;

public class Weapon_T300 : MonoBehaviour
{

    public bool Open = false;

    [HideInInspector]
    public Car BeAttackedCar = null;

    float mUpdateTime;

    public float AP;

    private float AdditionTime;

    public AttackDelegate AttackOnAnimation;

    public delegate void AttackDelegate(System.Action callback);

    private WeaponHelper mWeaponHelper;

    /// <summary>
    /// 间隔攻击，正好是CD时间
    /// </summary>
    public float CD = 999;

    private System.Collections.Generic.List<GameObject> ignoreObjects = new System.Collections.Generic.List<GameObject>();

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    public void SetAdditionTime(float t)
    {
        AdditionTime = t;
        mUpdateTime = t;
    }

    private void Update()
    {
        if (BeAttackedCar)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime > CD)
            {
                mUpdateTime -= CD;

                // Captures the target at the moment the attack starts, for the check inside the
                // callback.
                Car tTarget = BeAttackedCar;
                AttackOnAnimation(() =>
                {
                    // Runs later, inside the animation callback; the hit lands only if the target
                    // the attack started on is still held, not after it was changed or cleared.
                    if (BeAttackedCar != tTarget)
                    {
                        return;
                    }
                    BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);

                    if (BeAttackedCar.die)
                    {
                        BeAttackedCar = null;
                    }
                });
            }
        }
    }
}
