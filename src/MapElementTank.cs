/*
 * A map element that runs a tank child along its local X axis once the host car drives into the
 * element's trigger. Serialize reads the run time, start and end X, the element's box collider and
 * the reborn point from JSON. It parks Tank at BeginX and turns Tank's own box collider into a
 * kinematic trigger carrying a MapElementTrap, and ToJson writes back the same keys.
 * OnTriggerEnter calls Launch at most once, which tweens Tank to EndX over RunTime seconds between
 * the animator's Go and Stop triggers.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

public class MapElementTank : MapElement
{
    private Transform RebornPos;
    public float RunTime = 5;
    private bool IsLaunch = false;
    public Transform Tank;
    public float BeginX;
    public float EndX;
    private float mRefz;

    /// <summary>
    /// Falls back to finding the child named RebornPos when the RebornPos field is unset.
    /// </summary>
    private Transform mRebornPos
    {
        get { return RebornPos ? RebornPos : YHUtils.FindGameObjectByName(gameObject, "RebornPos").transform; }
    }

    public override MapElementType type
    {
        get { return MapElementType.Tank; }
    }

    public override string resPathPrefix
    {
        get { return "Entities/MapElement/Tank/"; }
    }

    public override void Serialize(JsonData jsonData)
    {
        base.Serialize(jsonData);
        // Each of these keys must be present; ToJson stores the floats as JSON doubles, so values
        // are read as double and then narrowed to float.
        RunTime = (float)(double)(jsonData["RunTime"]);
        BeginX = (float)(double)(jsonData["BeginX"]);
        EndX = (float)(double)(jsonData["EndX"]);

        BoxCollider c = GetComponent<BoxCollider>();
        c.center = new Vector3((float)(double)(jsonData["bcx"]), (float)(double)(jsonData["bcy"]), (float)(double)(jsonData["bcz"]));
        c.size = new Vector3((float)(double)(jsonData["bsx"]), (float)(double)(jsonData["bsy"]), (float)(double)(jsonData["bsz"]));

        // Read after base.Serialize, so it uses the local position in place at that point; refz
        // returns it and is zero until Serialize runs.
        mRefz = transform.localPosition.z + 150;

        var localPos = Tank.localPosition;
        localPos.x = BeginX;
        Tank.localPosition = localPos;

        //重生点
        mRebornPos.localPosition = new Vector3((float)(double)(jsonData["rbx"]), (float)(double)(jsonData["rby"]), (float)(double)(jsonData["rbz"]));

        // The reborn point is positioned just above because DiePos copies its world position now;
        // moving it later does not update the trap.
        BoxCollider boxCollider = Tank.GetComponent<BoxCollider>();
        if (boxCollider)
        {
            boxCollider.isTrigger = true;
            Tank.gameObject.layer = LayerMask.NameToLayer("Obstacle");
            // Kinematic so the tween, not physics, moves Tank while it still raises trigger
            // events.
            Rigidbody rigidbody = Tank.gameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            MapElementTrap trap = Tank.gameObject.AddComponent<MapElementTrap>();
            // With AP 999999 the trap's tip check for the host car (AP >= 99999) picks
            // @FightTips02, and 99999 effect times keep it hitting on repeated passes.
            trap.AP = 999999;
            trap.NotToJson = true;
            trap.EffectTimes = 99999;
            trap.DiePos = mRebornPos.position;
        }
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override float refz
    {
        get
        {
            return mRefz;
        }
    }

    public override JsonData ToJson()
    {
        JsonData jsonData = new JsonData();
        jsonData["path"] = resPathPrefix + name;
        jsonData["px"] = transform.localPosition.x;
        jsonData["py"] = transform.localPosition.y;
        jsonData["pz"] = transform.localPosition.z;
        jsonData["rx"] = transform.eulerAngles.x;
        jsonData["ry"] = transform.eulerAngles.y;
        jsonData["rz"] = transform.eulerAngles.z;
        jsonData["sx"] = transform.localScale.x;
        jsonData["sy"] = transform.localScale.y;
        jsonData["sz"] = transform.localScale.z;
        jsonData["RunTime"] = RunTime;
        jsonData["BeginX"] = BeginX;
        jsonData["EndX"] = EndX;

        BoxCollider c = GetComponent<BoxCollider>();
        jsonData["bcx"] = c.center.x;
        jsonData["bcy"] = c.center.y;
        jsonData["bcz"] = c.center.z;
        jsonData["bsx"] = c.size.x;
        jsonData["bsy"] = c.size.y;
        jsonData["bsz"] = c.size.z;

        jsonData["rbx"] = mRebornPos.localPosition.x;
        jsonData["rby"] = mRebornPos.localPosition.y;
        jsonData["rbz"] = mRebornPos.localPosition.z;

        return jsonData;
    }

    private void Launch()
    {
        Animator ani = GetComponent<Animator>();
        if (ani) ani.SetTrigger("Go");
        // DOKill(false) stops any tween still running on Tank without completing it before the new
        // move starts; with BeginX -10, EndX 10 and RunTime 5 the tank covers 4 units per second.
        Tank.DOKill(false);
        Tank.DOLocalMoveX(EndX, RunTime).SetEase(Ease.Linear).OnComplete(delegate
        {
            if (ani) ani.SetTrigger("Stop");
        });
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other as BoxCollider)
        {
            return;
        }

        // IsLaunch is never reset, so one element launches only once, and box colliders or cars
        // without a CarHost never start it.
        if (!IsLaunch && other.GetComponentInParent<CarHost>())
        {
            IsLaunch = true;
            Launch();
        }
    }
}
