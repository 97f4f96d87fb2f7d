// The host's part (Unity's): builds the game scene and its prefabs in code, as the engine loads
// them from their assets, with the level table from Data/LevelTable.json. Art is blank placeholders.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dralavel;
using Dralavel.Skin;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Read once, when GameScene is first used, from Data/LevelTable.json beside the program;
	/// IncludeFields is needed because LevelTable keeps its data in public fields, and the
	/// converter reads SpawnerType values by name.
	/// </summary>
	public static LevelTable LevelTable = JsonSerializer.Deserialize<LevelTable>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "LevelTable.json")),
		new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });

	// Fills a serialized field, as the engine does when it loads an object.
	public static T Set<T>(this T c, string field, object value) where T : Component
	{
		// Walks up from the runtime type, since a private field declared in a base class is not
		// found on the derived type: ThisGameManager.Set("continuePanel", ...) misses there and
		// sets GameManager's field. A name that no class in the chain declares leaves t null, and
		// GetField then throws.
		for (Type t = c.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				f.SetValue(c, value);
				return c;
			}
		}
	}

	public static Transform Child(string name, Transform parent, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent);
		return g.transform;
	}

	public static T Add<T>(string name, Transform parent, string tag = "Untagged") where T : Component, new()
	{
		return Child(name, parent, tag).gameObject.AddComponent<T>();
	}

	// A prefab: an inactive object that ObjectPutter clones.
	public static T Prefab<T>(string tag = "Untagged") where T : Component, new()
	{
		// Made inactive before the component is added, so the component does not wake on the
		// prefab and FindObjectsOfType skips it; PutObject activates each clone.
		GameObject g = Child(typeof(T).Name, null, tag).gameObject;
		g.SetActive(false);
		return g.AddComponent<T>();
	}

	static Renderer Model(string name, Transform parent)
	{
		Renderer r = Add<Renderer>(name, parent);
		r.sharedMaterial = new Material { name = "default" };
		return r;
	}

	static GameObject Car<T>(float speed = 10) where T : Obstacle, new()
	{
		T car = Prefab<T>().Set("speed", speed);
		car.gameObject.AddComponent<Rigidbody>();
		Renderer model = Model("Model", car.transform);
		// The player's trigger reacts to the Obstacle tag and reaches the car through this
		// object's MapModel, so the tag, the collider and the MapModel must sit on the same
		// object.
		model.gameObject.tag = "Obstacle";
		model.gameObject.AddComponent<BoxCollider>();
		model.gameObject.AddComponent<MapModel>();
		if (car is BaseCar)
		{
			car.Set("hornSound", new AudioClip { name = "horn" }).Set("initScale", Vector3.one);
			Add<ObstacleLight>("Light", car.transform);
			Add<ObstacleLight>("Light", car.transform);
		}
		return car.gameObject;
	}

	static GameObject Effect(float duration)
	{
		CoinEffect effect = Prefab<CoinEffect>().Set("duration", duration);
		effect.gameObject.AddComponent<TargetTracker>();
		return effect.gameObject;
	}

	static GameObject Floor<T>(SideType side) where T : BaseFloor, new()
	{
		T floor = Prefab<T>();
		floor.Set("centerFloor", Model("Center", floor.transform));
		// A cliff gets a deep model and big coins, and returns before the CoinSpawner that the
		// other floors get.
		if (floor is Cliff)
		{
			floor.Set("deepTerrian", Model("Deep", floor.transform));
			Add<BigCoinSpawner>("BigCoins", floor.transform).Set("diffHeight", 1);
			return floor.gameObject;
		}
		if (floor is AirSpace)
		{
			floor.Set("sideType", side);
		}
		if (floor is BilliardsTrainRoad)
		{
			// CrossingAlarm looks up an ITrainRoad in its parents to call the train, so it is made
			// a child of the floor.
			Add<CrossingAlarm>("Alarm", floor.transform);
		}
		// In Build's list, putBigCoinOnLast is true only for Floor<AirSpace>(SideType.River).
		Add<CoinSpawner>("Coins", floor.transform).Set("hasPraise", true).Set("putBigCoinOnLast", side == SideType.River);
		return floor.gameObject;
	}

	static GameObject Side<T>() where T : BaseSide, new()
	{
		T side = Prefab<T>();
		side.Set("trafficSignal", Child("TrafficSignal", side.transform).gameObject);
		if (side is Highway)
		{
			Transform pillers = Child("Pillers", side.transform);
			Model("Piller", pillers);
			Model("Piller", pillers);
			side.Set("pillerParent", pillers);
		}
		return side.gameObject;
	}

	// The game scene: built inactive, filled, then woken as one, as the engine loads a scene.
	public static void Build()
	{
		// Kept inactive so the components added below do not wake while their fields are still
		// empty; they all wake together when the root is activated at the end.
		var root = new GameObject("Scene");
		root.SetActive(false);
		Transform r = root.transform;
		Add<Camera>("Main Camera", r, "MainCamera").transform.forward = new Vector3(0, -0.5f, 1);
		GameStructure structure = Add<GameStructure>("GameStructure", r);
		// GetGroup indexes this array by GameStructure.Type, so Manager (0) is the first entry.
		structure.Set("groups", new[] { Child("Manager", structure.transform) });
		Add<EnvironmentManager>("EnvironmentManager", r).Set("playerRoadMat", new Material { name = "road" })
			.Set("deepGroundMat", new Material { name = "deep" }).Set("treeMat", new Material { name = "tree" });
		// ObjectPutter clones prefabs[(int)type], so this order must follow SpawnerType's: Coin is
		// 0, the two effects are 1 and 2, and Train is 6, which gives trains speed 20.
		// GroundManager's RiverSide (16) is the third plain BaseSide.
		var prefabs = new[]
		{
			Prefab<Coin>("Coin").Set("getSE", new AudioClip { name = "coin" }).Set("getBigSE", new AudioClip { name = "big coin" }).gameObject,
			Effect(0.5f), Effect(1), Car<Car>(), Car<Car>(), Car<Bus>(), Car<Train>(20),
			Floor<AirSpace>(SideType.Ground), Floor<AirSpace>(SideType.River), Floor<AirSpace>(SideType.Highway), Floor<Cliff>(SideType.Ground),
			Floor<BilliardsCarRoad>(SideType.Road), Floor<BaseBridge>(SideType.Road), Floor<BilliardsTrainRoad>(SideType.Train),
			Side<BaseSide>(), Side<BaseSide>(), Side<BaseSide>(), Side<Highway>(),
		};
		// Index 0 is the Coin prefab; components added to the prefab are carried into every clone.
		prefabs[0].AddComponent<TargetTrackerCorutine>();
		prefabs[0].AddComponent<BoxCollider>();
		Add<ObjectPutter>("ObjectPutter", r).Set("prefabs", prefabs);
		Add<GroundManager>("GroundManager", r);
		Add<LevelManager>("LevelManager", r);
		Add<MoneyManager>("MoneyManager", r);
		Add<ScoreManager>("ScoreManager", r);
		Add<SoundManager>("SoundManager", r);
		Add<AdsManager>("AdsManager", r);
		Add<DralavelAdManager>("DralavelAdManager", r);

		PlayerInput player = Add<PlayerInput>("Player", r, "Player");
		player.transform.position = Vector3.up * 0.5f;
		player.gameObject.AddComponent<BoxCollider>();
		BaseEffect praise = Add<BaseEffect>("Praise", player.transform);
		praise.gameObject.SetActive(false);
		player.gameObject.AddComponent<PlayerEffect>().Set("praiseEffect", praise);
		Add<BoxCollider>("NearMissArea", player.transform, "NearMissArea");

		// ContinueSystem and ContinuePanel share one object, which stays hidden until GameOver
		// activates it; Program finds the system through the panel.
		ContinuePanel continuePanel = Add<ContinueSystem>("ContinuePanel", r).gameObject.AddComponent<ContinuePanel>();
		continuePanel.gameObject.SetActive(false);
		continuePanel.Set("titleTransfer", Add<ImageParts>("Title", continuePanel.transform)).Set("continueTimeLimit", 10);
		Add<ReviveGauge>("ReviveGauge", continuePanel.transform).gameObject.AddComponent<Image>();

		LevelClearPanel clearPanel = Add<LevelClearPanel>("LevelClearPanel", r);
		clearPanel.gameObject.SetActive(false);
		Transform c = clearPanel.transform;
		clearPanel.Set("labelText", Add<BaseTextParts>("Label", c)).Set("moreCoinButton", Add<MoreCoinButton>("MoreCoin", c))
			.Set("nextButton", Add<ButtonParts>("Next", c)).Set("transSkinButton", Add<ButtonParts>("Skin", c))
			.Set("newColorButton", Add<UnlockNewColorButton>("NewColor", c)).Set("coinEffect", Add<GetCoinEffect>("GetCoinEffect", c))
			.Set("skinButton", Add<SkinButton>("SkinButton", c));
		// player is declared on ThisGameManager and the two panels on GameManager, whose private
		// fields Set reaches by walking the base types.
		Add<ThisGameManager>("GameManager", r).Set("player", player).Set("continuePanel", continuePanel).Set("levelClearPanel", clearPanel);
		var enemies = new EnemyTable();
		// Only Car has colours, red or blue; GetEnemyInfo for any other kind returns null.
		enemies.enemies.Add(new EnemyTable.EnemyInfo { type = SpawnerType.Car, textures = new[] { new Texture { name = "red" }, new Texture { name = "blue" } } });
		Add<ThisStageManager>("StageManager", r).Set("levelTable", LevelTable).Set("enemyTable", enemies);
		root.SetActive(true);
	}
}
