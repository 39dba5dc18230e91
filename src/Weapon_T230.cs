/*
 * Damages the car held in BeAttackedCar once per CD seconds and invokes AttackEffectCallback just
 * before each hit. The target is written from outside and cleared here when it dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon_T230 : MonoBehaviour
{
    [HideInInspector]
    public bool Open = false;

    [HideInInspector]
    public Car BeAttackedCar = null;

    List<GameObject> ignoreObjects = new List<GameObject>();

    public float CD = 999;

    float mUpdateTime;

    public float AP;

    private WeaponHelper mWeaponHelper;

    [HideInInspector]
    public System.Action AttackEffectCallback;

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    private void LateUpdate()
    {
        if (BeAttackedCar)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime > CD)
            {
                // Subtracting keeps the overshoot: with CD 0.5 and a timer of 0.52, the next hit
                // needs only 0.48 more seconds.
                mUpdateTime -= CD;
                AttackEffectCallback();

                BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);

                if (BeAttackedCar.die)
                {
                    BeAttackedCar = null;
                }
            }
        }
    }
}
