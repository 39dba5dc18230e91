/*
 * Deals one hit to a car whose non-box collider enters this attack area while Open is set, then
 * latches until CD seconds have passed. The hit position comes from a child named "HitPos" and
 * goes to AttackEffectCallback before the damage goes to the car found in the collider's parents.
 * LateUpdate releases the latch, so a car that stays inside is hit again only on a new trigger
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon_T200 : MonoBehaviour
{

    public bool Open = false;

    [HideInInspector]
    public Car BeAttackedCar = null;

    List<GameObject> ignoreObjects = new List<GameObject>();

    public float CD = 999;

    public float AP;

    private WeaponHelper mWeaponHelper;

    [HideInInspector]
    public DelegateHelper.DelegateVector3 AttackEffectCallback;

    private bool AttackOnce = false;

    private float mUpdateTime;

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

        if (ignoreObjects.Contains(other.gameObject))
        {
            return;
        }

        Debug.Log("Enter:" + other.gameObject.name);
        // Example with CD 2: a hit sets the latch, and every entry during the next two seconds of
        // accumulated frame time does nothing.
        if (Open && !AttackOnce)
        {
            AttackOnce = true;
            Vector3 pos = YHUtils.FindGameObjectByName(this.gameObject, "HitPos").transform.position;
            AttackEffectCallback(pos);

            BeAttackedCar = other.GetComponentInParent<Car>();
            BeAttackedCar.BeAttacked(AP, mWeaponHelper, Vector3.zero, string.Empty, true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        if (ignoreObjects.Contains(other.gameObject))
        {
            return;
        }

        Debug.Log("Exit:" + other.gameObject.name);

        BeAttackedCar = null;
    }

    private void LateUpdate()
    {
        if (AttackOnce)
        {
            mUpdateTime += Time.deltaTime;
            if (mUpdateTime >= CD)
            {
                mUpdateTime = 0;
                AttackOnce = false;
            }
        }
    }
}
