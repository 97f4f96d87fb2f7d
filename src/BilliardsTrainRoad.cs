/*
 * Runs a railway-crossing floor. Activation arms the child CrossingAlarm. SpawnTrain puts a Train
 * obstacle at one end of the crossing, facing the other end. The first crash after activation
 * stops the alarm.
 */
using UnityEngine;

public class BilliardsTrainRoad : BilliardsRoad, ITrainRoad
{
    private CrossingAlarm alarm;
    private Train train;
    private Coroutine cor;

    private bool spawnTrainDirect;

    protected override void Awake()
    {
        base.Awake();
        alarm = GetComponentInChildren<CrossingAlarm>();
    }

    protected override void Place(LevelTable.Floor floorInfo)
    {
        base.Place(floorInfo);

        // freeParam3 equal to 0 selects the right-hand direction, and any other value selects the
        // left; SpawnTrain reads this flag.
        isRightStraight = floorInfo.freeParam3 == 0;
    }

    protected override void OnActivate()
    {
        alarm.Activate();

        isCrash = false;
    }

    protected override void OnDeactivate()
    {
        alarm.Deactivate();

        base.OnDeactivate();
    }

    public void SpawnTrain()
    {
        Vector3 maxPos = GetMaxPos(isRightStraight, false);
        // The train starts three lane lengths from the center (GetMaxPos), and Init is given five
        // lane lengths.
        int dis = laneLength * 5;
        SpawnObstacle(Dralavel.SpawnerType.Train, maxPos, isRightStraight, dis);
    }

    protected override Vector3 GetMaxPos(
        bool isRight,
        bool isShift = true)
    {
        // isShift is not read here. For isRight true the result is MyWorldPos minus Forward times
        // three lanes, raised by 0.02.
        Vector3 basePos = MyWorldPos + Vector3.up * 0.02f;

        return basePos + Forward * laneLength * 3 * (isRight ? -1 : 1);
    }

    protected override void SpawnObstacle(
        Dralavel.SpawnerType type,
        Vector3 spawnPos,
        bool isRight,
        float distance,
        float speedRate = 1f)
    {
        Obstacle obj = Dralavel.SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(type).GetComponent<Obstacle>();
        obj.MoveWorldPos(spawnPos);
        // Facing is opposite to the start offset: a right start sits at -Forward and faces
        // +Forward, toward the center.
        obj.transform.forward = Forward * (isRight ? 1 : -1);
        obj.Init(this, distance, speedRate);
    }

    public override void OnCrash()
    {
        // OnActivate clears isCrash, so the alarm is stopped only once per activation.
        if (!isCrash)
        {
            isCrash = true;
            alarm.StopAlarm();
        }
    }
}
