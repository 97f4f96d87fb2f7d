using System.Collections.Generic;
using System.Linq;
using Dralavel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part in the tests: a new game scene that lays the given floors (the level table's
// first level when none are given), and frames of 0.02 s.
static class Play
{
	static readonly LevelTable table = GameScene.LevelTable;
	public static readonly List<string> Loaded = new List<string>();

	static Play()
	{
		SceneManager.sceneLoaded += s => Loaded.Add(s.name);
	}

	// Built, not yet started: the first frame lays the level and starts the run.
	public static void Build(params LevelTable.Floor[] floors)
	{
		SceneManager.LoadScene("Game");
		Time.Step(0.02f);
		PlayerPrefs.DeleteAll();
		GameScene.LevelTable = floors.Length > 0 ? new LevelTable { levels = { floors.ToList() } } : table;
		GameScene.Build();
	}

	public static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
		{
			Time.Step(0.02f);
		}
	}

	public static LevelTable.Floor Floor(SpawnerType type, float angle = 0, float lanes = 0, float speed = 0)
	{
		return new LevelTable.Floor { type = type, freeParam1 = angle, freeParam2 = lanes, freeParam3 = speed };
	}

	public static readonly Vector3 Right = new Vector3(1, 0, 0);
	public static T[] All<T>() => Object.FindObjectsOfType<T>();
	public static PlayerInput Player => ((ThisGameManager)GameManager.Instance).Player;
	public static Collider Body(Component c) => c.GetComponent<Collider>() ?? c.GetComponentInChildren<MapModel>().GetComponent<Collider>();

	public static T Put<T>(SpawnerType type) => SingletonMonoBehaviour<ObjectPutter>.Instance.PutObject(type).GetComponent<T>();

	public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= within, $"{actual} is not {expected}");
	}
}
