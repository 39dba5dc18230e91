/*
 * Holds one live car at a time inside its attack area and damages it every CD seconds while it
 * stays held. A car is taken only when Open is set and no car is already held. Taking it fires the
 * attack-on animation callback and restarts the timer, so the first hit waits a full CD. Each hit
 * fires the effect callback before the damage, and a kill clears the target and fires the close
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon_T3 : MonoBehaviour
{
    public bool Open = false;

    [HideInInspector]
    public Car BeAttackedCar = null;

    List<GameObject> ignoreObjects = new List<GameObject>();

    public float CD = 999;

    float mUpdateTime;

    public float AP;

    [HideInInspector]
    public System.Action AttackOnAniCallback;

    [HideInInspector]
    public System.Action AttackOffAniCallback;

    [HideInInspector]
    public System.Action AttackOnEffCallback;

    [HideInInspector]
    public System.Action AttackCloseCallback;

    private WeaponHelper mWeaponHelper;

    private Vector3 AttackPosition = Vector3.zero;

    public void AddIgnoreObject(GameObject obj, WeaponHelper wh)
    {
        mWeaponHelper = wh;
        ignoreObjects.Add(obj);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        // Colliders without a Car parent, dead cars and a second car while a target is held are
        // ignored.
        Car tCar = other.gameObject.GetComponentInParent<Car>();
        if (ignoreObjects.Contains(other.gameObject) || !tCar || tCar.die || BeAttackedCar)
        {
            return;
        }

        if (Open)
        {
            Debug.Log("Enter:" + other.gameObject.name);

            AttackOnAniCallback();

            mUpdateTime = 0;

            // The same car as tCar, found again from the collider.
            BeAttackedCar = other.GetComponentInParent<Car>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        Car tCar = other.gameObject.GetComponentInParent<Car>();
        if (ignoreObjects.Contains(other.gameObject) || !tCar || tCar.die)
        {
            return;
        }

        // Any live, non-ignored car that leaves fires the attack-off animation, even one that was
        // never the held target.
        AttackOffAniCallback();

        Debug.Log("Exit:" + other.gameObject.name);

        // Another car leaving keeps the held target.
        if (tCar != BeAttackedCar)
        {
            return;
        }

        BeAttackedCar = null;
    }

    private void Update()
    {
        if (BeAttackedCar)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime > CD)
            {
                // Keeps the overshoot past CD, so hits stay on a steady CD rhythm while the target
                // is held.
                mUpdateTime -= CD;
                AttackOnEffCallback();

                BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);

                if (BeAttackedCar.die)
                {
                    BeAttackedCar = null;
                    AttackCloseCallback();
                }
            }
        }
    }
}
