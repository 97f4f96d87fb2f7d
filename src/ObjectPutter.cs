using System;
using System.Collections;
using System.Collections.Generic;
using Dralavel;
using UnityEngine;

/// <summary>
/// Pools the map's objects by kind: a free (inactive) one is used again, else the kind's prefab is
/// cloned.
/// </summary>
public class ObjectPutter : SingletonMonoBehaviour<ObjectPutter>
{
	// One prefab a SpawnerType, in the enum's order.
	[SerializeField] private GameObject[] prefabs = default;
	private readonly Dictionary<SpawnerType, List<GameObject>> pool = new Dictionary<SpawnerType, List<GameObject>>();

	public GameObject PutObject(SpawnerType type)
	{
		if (!pool.TryGetValue(type, out List<GameObject> objects))
		{
			pool[type] = objects = new List<GameObject>();
		}
		GameObject obj = objects.Find(o => !o.activeSelf);
		if (obj == null)
		{
			obj = Instantiate(prefabs[(int)type]);
			objects.Add(obj);
			MapObject mapObj = obj.GetComponent<MapObject>();
			if (mapObj != null)
			{
				mapObj.MySpawnerType = type;
			}
		}
		obj.SetActive(true);
		return obj;
	}
}

public class GroundManager : SingletonMonoBehaviour<GroundManager>
{
	/// <summary> Lays the side of that type at pos; a SideRoad starts its traffic. </summary>
	public BaseSide PutGround(BaseFloor floor, Vector3 pos, SideType type, bool trafficSignal)
	{
		BaseSide side = ObjectPutter.Instance.PutObject(Enum.Parse<SpawnerType>(type + "Side")).GetComponent<BaseSide>();
		side.MoveWorldPos(pos);
		side.ShowTrafficSignal(trafficSignal);
		if (side is SideRoad road)
		{
			road.Activate(floor, () => 3f);
		}
		else
		{
			side.Activate();
		}
		return side;
	}
}

/// <summary> The materials of the stage's environment. </summary>
public class EnvironmentManager : SingletonMonoBehaviour<EnvironmentManager>
{
	[SerializeField] private Material playerRoadMat = default;
	[SerializeField] private Material deepGroundMat = default;
	[SerializeField] private Material treeMat = default;
	public Material PlayerRoadMat => playerRoadMat;
	public Material DeepGroundMat => deepGroundMat;
	public Material TreeMat => treeMat;
}

/// <summary> A side with traffic across it, one car an interval, while it is active. </summary>
public class SideRoad : BaseSide
{
	[SerializeField] private float roadLength = 40f;
	private float speedRate = 1;

	public virtual void Activate(BaseFloor floor, Func<float> spawnInterval)
	{
		Activate();
		StartCoroutine(SpawnObstacle(spawnInterval));
	}

	public void UpdateSpeedRate(float speedRate)
	{
		this.speedRate = speedRate;
	}

	private IEnumerator SpawnObstacle(Func<float> spawnInterval)
	{
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval());
			Obstacle obs = ObjectPutter.Instance.PutObject(SpawnerType.Car).GetComponent<Obstacle>();
			obs.MoveWorldPos(MyWorldPos - transform.right * roadLength * 0.5f);
			obs.transform.forward = transform.right;
			obs.Init(this, roadLength, speedRate);
		}
	}
}
