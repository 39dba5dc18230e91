/*
 * A map element that damages a car touching it, by collision or by trigger, until its EffectTimes
 * hits are used up. Each hit passes AP, DiePos and a tip key to Car.BeAttacked. A collision also
 * throws the trap's own rigidbody after the car. refz is the local z plus 150, fixed when
 * Serialize runs.
 */
using UnityEngine;
using LitJson;

public class MapElementTrap : MapElement
{
    private float mRefz;
    public float AP = 5;
    /// <summary>
    /// Each hit from either handler uses one; at zero both handlers ignore cars.
    /// </summary>
    public int EffectTimes = 1;
    public Vector3 DiePos = Vector3.zero;

    public override MapElementType type
    {
        get { return MapElementType.Trap; }
    }

    public override string resPathPrefix
    {
        get { return "Entities/MapElement/Trap/"; }
    }

    public override void Serialize(JsonData jsonData)
    {
        base.Serialize(jsonData);
        mRefz = transform.localPosition.z + 150;
    }

    public override float refz
    {
        get
        {
            return mRefz;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Car car = collision.gameObject.GetComponent<Car>();
        if (car && EffectTimes > 0)
        {
            EffectTimes--;
            string tips = "";
            // With the default AP of 5 neither branch picks a tip; a host car needs AP >= 99999
            // and any other car AP >= 100.
            if (car.IsHost)
            {
                tips = AP >= 99999 ? "@FightTips02" : string.Empty;
            }
            else
            {
                tips = AP >= 100 ? "@FightTips01" : string.Empty;
            }
            car.BeAttacked(AP, null, DiePos, tips, true);

            Rigidbody carRigidbody = car.GetComponent<Rigidbody>();
            // Both the car and the trap need a Rigidbody here; VelocityChange adds (0, 9, 3) to
            // the trap's velocity regardless of its mass. It is applied at a point given in
            // RootParent3D space, so the trap also spins.
            Rigidbody trapRigidbody = GetComponent<Rigidbody>();
            trapRigidbody.drag = 0.3f;
            trapRigidbody.mass = 200;
            trapRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            trapRigidbody.velocity = carRigidbody.velocity;
            trapRigidbody.AddForceAtPosition(new Vector3(0, 9, 3), GameManager.getInstance().RootParent3D.localToWorldMatrix.MultiplyPoint(new Vector3(0, 0.3f, -1.5f)), ForceMode.VelocityChange);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Car car = other.gameObject.GetComponentInParent<Car>();
        if (car && EffectTimes > 0)
        {
            EffectTimes--;
            string tips = "";
            if (car.IsHost)
            {
                tips = AP >= 99999 ? "@FightTips02" : string.Empty;
            }
            else
            {
                tips = AP >= 100 ? "@FightTips01" : string.Empty;
            }
            car.BeAttacked(AP, null, DiePos, tips, true);
        }
    }
}
