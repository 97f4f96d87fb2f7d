using Dralavel;
using UnityEngine;

/// <summary>
/// A floor of the stage: laid at the previous floor's EndPos, activated, then placed. Its gimmicks
/// (BaseGimmick children) are prepared when it is placed.
/// </summary>
public class BaseFloor : MapObject
{
	[SerializeField] private float roadWidth = 10f;
	protected BaseGimmick[] gimmicks;

	public float RoadWidth => roadWidth;
	public Vector3 Forward => transform.forward;
	public Vector3 EndPos => MyWorldPos + Forward * roadWidth;

	protected override void Awake()
	{
		base.Awake();
		gimmicks = GetComponentsInChildren<BaseGimmick>();
	}

	public void Put(LevelTable.Floor floorInfo)
	{
		Place(floorInfo);
	}

	protected virtual void Place(LevelTable.Floor floorInfo)
	{
		foreach (BaseGimmick gimmick in gimmicks)
		{
			gimmick.Prepare(this);
		}
	}

	protected virtual void UpdateCenterColor()
	{
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		foreach (BaseGimmick gimmick in gimmicks)
		{
			gimmick.Deactivate();
		}
	}
}

/// <summary>
/// A road at directAngle degrees from the floor's forward; its traffic runs along Forward.
/// </summary>
public class BilliardsRoad : BaseFloor
{
	[SerializeField] protected Renderer centerFloor;
	protected float directAngle;
	protected int laneLength;
	protected bool isCrash;
	protected bool isRightStraight;

	public new Vector3 Forward
	{
		get
		{
			float rad = directAngle * Mathf.Deg2Rad;
			return base.Forward * Mathf.Cos(rad) + transform.right * Mathf.Sin(rad);
		}
	}

	protected override void Place(LevelTable.Floor floorInfo)
	{
		// freeParam1 is the road's angle, freeParam2 its length in lanes.
		directAngle = floorInfo.freeParam1;
		laneLength = (int)floorInfo.freeParam2;
		base.Place(floorInfo);
	}

	/// <summary>
	/// Where traffic from the right (or the left) starts: half of the 3.3 lanes a car drives away
	/// from the centre.
	/// </summary>
	protected virtual Vector3 GetMaxPos(bool isRight, bool isShift = true)
	{
		return MyWorldPos + Forward * laneLength * 1.65f * (isRight ? -1 : 1);
	}

	protected virtual void SpawnObstacle(SpawnerType type, Vector3 spawnPos, bool isRight, float distance, float speedRate = 1)
	{
		Obstacle obs = SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(type).GetComponent<Obstacle>();
		obs.MoveWorldPos(spawnPos);
		obs.transform.forward = Forward * (isRight ? 1 : -1);
		obs.Init(this, distance, speedRate);
		foreach (BaseGimmick gimmick in gimmicks)
		{
			gimmick.OnSpawnObstacle(obs);
		}
	}

	public virtual void OnCrash()
	{
		isCrash = true;
	}
}

public interface ITrainRoad
{
	void SpawnTrain();
}
