using System.Collections;
using Dralavel;
using UnityEngine;

/// <summary>
/// Drives along its forward for the distance it was given, then goes back to the pool.
/// </summary>
public class Obstacle : MapObject
{
	[SerializeField] private float speed = 10f;
	protected MapModel mapModel;
	private MapObject sender;
	private float distance;
	private float speedRate;
	private bool isRun;

	protected override void Awake()
	{
		base.Awake();
		mapModel = GetComponentInChildren<MapModel>();
	}

	/// <summary> sender is the road or side that sent this obstacle. </summary>
	public void Init(MapObject sender, float distance, float speedRate = 1)
	{
		this.sender = sender;
		this.distance = distance;
		this.speedRate = speedRate;
		isRun = true;
		Activate();
	}

	private void Update()
	{
		if (!isRun)
		{
			return;
		}
		float move = speed * speedRate * Time.deltaTime;
		transform.position += transform.forward * move;
		distance -= move;
		if (distance <= 0)
		{
			Deactivate();
		}
	}

	/// <summary> The player ran into this obstacle: the road or side that sent it is told. </summary>
	public void OnCrash()
	{
		if (sender is BilliardsRoad road)
		{
			road.OnCrash();
		}
		else
		{
			((BaseSide)sender).OnCrash();
		}
	}

	public virtual void Launch()
	{
		StartCoroutine(Blow(Vector3.up * 20));
	}

	public virtual void OnCrashBarrier(Vector3 centerPos)
	{
		StartCoroutine(Blow((MyWorldPos - centerPos).normalized * 20 + Vector3.up * 10));
	}

	/// <summary> Flies off for a second, then goes back to the pool. </summary>
	private IEnumerator Blow(Vector3 velocity)
	{
		isRun = false;
		for (float time = 0; time < 1; time += Time.deltaTime)
		{
			transform.position += velocity * Time.deltaTime;
			yield return null;
		}
		Deactivate();
	}
}

public class Train : Obstacle
{
}

public class ObstacleLight : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

/// <summary> Rings from its activation and, after a while, asks its ITrainRoad for the train. </summary>
public class CrossingAlarm : MonoBehaviour
{
	[SerializeField] private float trainDelay = 2f;
	private Coroutine cor;
	public bool IsRinging { get; private set; }

	public void Activate()
	{
		IsRinging = true;
		cor = StartCoroutine(CallTrain());
	}

	public void Deactivate()
	{
		StopCoroutine(cor);
		StopAlarm();
	}

	public void StopAlarm()
	{
		IsRinging = false;
	}

	private IEnumerator CallTrain()
	{
		yield return new WaitForSeconds(trainDelay);
		GetComponentInParent<ITrainRoad>().SpawnTrain();
	}
}
