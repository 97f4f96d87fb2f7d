using Dralavel;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lays the current level when the scene starts, and tells how far the player is through it.
/// </summary>
public class ThisStageManager : StageManager
{
	[SerializeField] private LevelTable levelTable = default;
	[SerializeField] private EnemyTable enemyTable = default;
	private Vector3 endPos;

	public EnemyTable CurrentEnemyTable => enemyTable;

	/// <summary> 0 at the stage's start, 1 at its end. </summary>
	public float ProgressRate
	{
		get
		{
			Vector3 player = ((ThisGameManager)GameManager.Instance).Player.transform.position;
			return Mathf.Min(1, Vector3.Distance(transform.position, player) / Vector3.Distance(transform.position, endPos));
		}
	}

	private void Start()
	{
		// Each floor at the last one's end: activated, then placed (AirSpace's signal between).
		endPos = transform.position;
		foreach (LevelTable.Floor info in levelTable.levels[LevelManager.Instance.CurrentLevel % levelTable.levels.Count])
		{
			BaseFloor floor = ObjectPutter.Instance.PutObject(info.type).GetComponent<BaseFloor>();
			floor.MoveWorldPos(endPos);
			floor.Activate();
			if (info.trafficSignal)
			{
				floor.GetComponent<AirSpace>().PutTrafficSignal();
			}
			floor.Put(info);
			endPos = floor.EndPos;
		}
	}
}

public class ThisGameManager : GameManager
{
	[SerializeField] private PlayerInput player = default;
	public PlayerInput Player => player;

	public override void Continue()
	{
		base.Continue();
		player.Revive();
	}

	/// <summary> The game scene, loaded again, lays the level that is current now. </summary>
	public void TransNextLevel()
	{
		Retry();
	}

	public void TransGarageNow(bool isUnlock)
	{
		SceneManager.LoadScene("Garage");
	}
}

/// <summary>
/// The player's car: waits until the run starts with the scene, then drives forward until it
/// crashes or reaches the stage's end.
/// </summary>
public class PlayerInput : MonoBehaviour
{
	public enum PlayerState { Wait, Run, Crash, Clear }

	[SerializeField] private float speed = 10f;
	public PlayerState MyState { get; private set; }

	private void Start()
	{
		MyState = PlayerState.Run;
	}

	private void Update()
	{
		if (MyState != PlayerState.Run)
		{
			return;
		}
		transform.position += transform.forward * speed * Time.deltaTime;
		if (((ThisStageManager)StageManager.Instance).ProgressRate >= 1)
		{
			MyState = PlayerState.Clear;
			GameManager.Instance.StageClear();
		}
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (MyState == PlayerState.Run && coll.CompareTag("Obstacle"))
		{
			MyState = PlayerState.Crash;
			((Obstacle)coll.GetComponent<MapModel>().MapObj).OnCrash();
			GameManager.Instance.GameOver();
		}
	}

	public void Revive()
	{
		MyState = PlayerState.Run;
	}
}

public class PlayerEffect : MonoBehaviour
{
	[SerializeField] private BaseEffect praiseEffect = default;

	public void OnPraise()
	{
		praiseEffect.Play(praiseEffect.Stop);
	}
}

/// <summary>
/// Shows rewarded videos through the ad SDK and keeps their result for the continue panel.
/// </summary>
public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
	public static bool SucceedContinueGameCall;
	public static bool FailContinueGameCall;

	// A rewarded video can be shown.
	public bool succeedClock => ASCSDKInterface.Instance.GetVideoFlag();

	public void ShowVideoEvent(VideoEvent videoEvent)
	{
		ASCSDKInterface.Instance.ShowVideo(watched =>
		{
			if (videoEvent == VideoEvent.ContinueGame)
			{
				SucceedContinueGameCall = watched;
				FailContinueGameCall = !watched;
			}
		});
	}
}
