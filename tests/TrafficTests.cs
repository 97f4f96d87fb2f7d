/*
 * Checks traffic on several road types: spawn spacing and timing on crossing roads, car textures,
 * the horn and launch, train crossings, highway spawn intervals and the barrier effect. Fixed
 * random seeds make the spawn sequences repeat. A SpawnLog gimmick plugged into a road records
 * every obstacle that road spawns.
 */
using System.Collections.Generic;
using System.Linq;
using Dralavel;
using UnityEngine;
using Xunit;
using static Play;

public class TrafficTests
{
	/// <summary>
	/// Set as the road's only gimmick, so each spawn adds its time, obstacle and world position at
	/// that moment.
	/// </summary>
	class SpawnLog : BaseGimmick
	{
		public readonly List<(float time, Obstacle obs, Vector3 pos)> spawns = new List<(float, Obstacle, Vector3)>();

		public override void OnSpawnObstacle(Obstacle obs)
		{
			spawns.Add((Time.time, obs, obs.MyWorldPos));
		}

		public Obstacle Next()
		{
			// Steps 0.02 s frames until the count changes, so it never returns without a new spawn
			// and keeps stepping if none comes.
			for (int count = spawns.Count; count == spawns.Count;)
			{
				Time.Step(0.02f);
			}
			return spawns.Last().obs;
		}
	}

	[Fact]
	public void CrossingRoadsFillWithTrafficUntilACrash()
	{
		Random.InitState(3);
		Build(Floor(SpawnerType.Billiards, 90, 4, 1.5f), Floor(SpawnerType.Bridge, 0, 4, 0), Floor(SpawnerType.Billiards, 90, 4, 0));
		Player.Set("speed", 0f);
		Time.Step(0.02f);
		float start = Time.time;
		BilliardsCarRoad road = All<BilliardsCarRoad>()[0];
		SpawnLog log = GameScene.Add<SpawnLog>("Log", road.transform);
		road.Set("gimmicks", new BaseGimmick[] { log });
		Assert.Equal(4, All<BaseBridge>()[0].GetComponentInChildren<Renderer>().transform.localScale.z);
		Frames(0.1f);
		// Starting from 6.6, each initial car must sit 8 to 20 further along x than the one
		// before, for example 6.6, 15.0, 27.3.
		var first = log.spawns.Select(s => s.pos.x).Prepend(6.6f).ToList();
		Assert.InRange(first.Count, 2, 4);
		Assert.All(first.Skip(1).Zip(first), d => Assert.InRange(d.First - d.Second, 7.99f, 20.01f));
		Frames(10);
		// Skips the initial cars; the index is first.Count − 1 because first also holds the
		// prepended 6.6.
		var loop = log.spawns.Skip(first.Count - 1).ToList();
		Assert.InRange(loop[0].time - start, 0.3f, 2.02f);
		Assert.All(loop, s => Near(Right * 6.6f, s.pos));
		// Every later spawn appears at x 6.6, between 1.09 and 2.23 s after the previous one.
		Assert.All(loop.Skip(1).Zip(loop), s => Assert.InRange(s.First.time - s.Second.time, 1.09f, 2.23f));
		Assert.All(All<Obstacle>(), o => Assert.Equal(0, o.MyWorldPos.z));

		// A car drives 3.3 lanes along its forward at 1.5 times its speed, then goes back to the pool.
		Obstacle car = log.Next();
		Time.Step(0.02f);
		// One 0.02 s frame moves the car from 6.6 to 6.3, which is 15 units per second. After
		// another second it is inactive near −6.6.
		Near(Right * 6.3f, car.MyWorldPos);
		Frames(1);
		Assert.False(car.gameObject.activeSelf);
		Near(Right * -6.6f, car.MyWorldPos, 0.3f);

		// A crash ends the spawning and shows the continue panel.
		Physics.Touch(Body(Player), Body(log.Next()));
		int count = log.spawns.Count;
		Frames(5);
		// No new spawns are logged during the 5 s after the crash.
		Assert.Equal(count, log.spawns.Count);
		Assert.Single(All<ContinuePanel>());
	}

	[Fact]
	public void CarsLightUpTakeTheirColoursHonkAndBlowAway()
	{
		Build(Floor(SpawnerType.AirSpace));
		Time.Step(0.02f);
		BaseCar car = Put<BaseCar>(SpawnerType.Car);
		BaseCar taxi = Put<BaseCar>(SpawnerType.Taxi);
		car.Init(All<BaseFloor>()[0], 100);
		taxi.Init(All<BaseFloor>()[0], 100);
		Time.Step(0.02f);
		// A car gets a red or blue texture, while a taxi has no main texture.
		Assert.Contains(Texture(car), new[] { "red", "blue" });
		Assert.Null(Texture(taxi));
		Assert.Equal(2, car.GetComponentsInChildren<ObstacleLight>().Length);

		// The player's second collider is the near-miss trigger, and each touch plays the horn at
		// volume 0.5.
		Collider nearMiss = Player.GetComponentsInChildren<Collider>()[1];
		Physics.Touch(nearMiss, Body(car));
		Physics.Touch(nearMiss, Body(car));
		var played = SoundManager.Instance.GetComponent<AudioSource>().played;
		Assert.Equal(new[] { ("horn", 0.5f), ("horn", 0.5f) }, played.Select(p => (p.clip.name, p.volume)));

		car.Launch();
		Assert.Empty(car.GetComponentsInChildren<ObstacleLight>());
		Frames(0.5f);
		Assert.True(car.MyWorldPos.y > 5);
		Frames(0.6f);
		Assert.False(car.gameObject.activeSelf);
		// Put hands back the same deactivated car, and Init restores its two lights.
		Assert.Same(car, Put<BaseCar>(SpawnerType.Car));
		car.Init(taxi, 100);
		Assert.Equal(2, car.GetComponentsInChildren<ObstacleLight>().Length);
	}

	/// <summary>
	/// Returns null when the material has no main texture.
	/// </summary>
	static string Texture(BaseCar car) => Body(car).GetComponent<Renderer>().sharedMaterial.mainTexture?.name;

	[Fact]
	public void TrainCrossingRingsSendsTheTrainAndStopsOnTheFirstCrash()
	{
		Build(Floor(SpawnerType.TrainBilliards, 90, 4, 0), Floor(SpawnerType.TrainBilliards, 90, 4, 1));
		Time.Step(0.02f);
		BilliardsTrainRoad road = All<BilliardsTrainRoad>()[0];
		CrossingAlarm alarm = road.GetComponentInChildren<CrossingAlarm>();
		Assert.True(alarm.IsRinging);
		Frames(2);
		Train[] trains = All<Train>();
		// After 2 s the two trains are at x −12 and 12, on z 0 and 10, facing opposite ways. 1.1 s
		// later the first has reached x 8 and is inactive.
		Near(new Vector3(-12, 0.02f, 0), trains[0].MyWorldPos, 0.41f);
		Near(Right, trains[0].transform.forward);
		Near(new Vector3(12, 0.02f, 10), trains[1].MyWorldPos, 0.41f);
		Near(Right * -1, trains[1].transform.forward);
		Frames(1.1f);
		Assert.False(trains[0].gameObject.activeSelf);
		Near(new Vector3(8, 0.02f, 0), trains[0].MyWorldPos, 0.41f);

		// The first OnCrash silences the alarm; after Activate, a second OnCrash leaves it
		// ringing, but Deactivate still stops it.
		road.OnCrash();
		Assert.False(alarm.IsRinging);
		alarm.Activate();
		road.OnCrash();
		Assert.True(alarm.IsRinging);
		road.Deactivate();
		Assert.False(alarm.IsRinging);
	}

	[Fact]
	public void HighwayTrafficRunsAtItsOwnIntervalsAndSpeed()
	{
		Random.InitState(5);
		Build(Floor(SpawnerType.Highway));
		Time.Step(0.02f);
		Highway highway = All<Highway>()[0];
		Assert.All(highway.GetComponentsInChildren<Renderer>(), r => Assert.Same(EnvironmentManager.Instance.TreeMat, r.sharedMaterial));
		Assert.Equal(SpawnerType.MapObjGroundSide, All<BaseSide>()[1].MySpawnerType);
		Near(All<BaseFloor>()[0].EndPos, All<BaseSide>()[1].MyWorldPos);

		var times = new List<float>();
		// Each pass compares the cars with those seen on the previous pass and records each new
		// car's time. A new car starts 20 units before the highway on x and covers 0.4–0.5 in one
		// frame, which is 20–25 units per second.
		for (var seen = new BaseCar[0]; times.Count < 6; seen = All<BaseCar>())
		{
			Time.Step(0.02f);
			foreach (BaseCar car in All<BaseCar>().Except(seen))
			{
				times.Add(Time.time);
				Near(highway.MyWorldPos - Right * 20, car.MyWorldPos);
				Time.Step(0.02f);
				Assert.InRange(car.MyWorldPos.x - highway.MyWorldPos.x + 20, 0.399f, 0.501f);
			}
		}
		// The gaps between the six spawns are each 1 to 4 s and take at least three different
		// values.
		var gaps = times.Skip(1).Zip(times, (b, a) => b - a).ToList();
		Assert.All(gaps, g => Assert.InRange(g, 0.95f, 4.05f));
		Assert.True(gaps.Distinct().Count() > 2);
	}

	[Fact]
	public void BarrierWrecksObstaclesForTwentySecondsFromTheLatestPlay()
	{
		Build(Floor(SpawnerType.AirSpace));
		Time.Step(0.02f);
		BarrierEffect barrier = GameScene.Prefab<BarrierEffect>();
		Collider coll = barrier.gameObject.AddComponent<BoxCollider>();
		barrier.gameObject.SetActive(true);
		// Activating the barrier prefab by hand does not keep it active.
		Assert.False(barrier.gameObject.activeSelf);

		barrier.PlayEffect(new Vector3(0, 0, 5));
		BaseCar car = Put<BaseCar>(SpawnerType.Car);
		car.Init(All<BaseFloor>()[0], 100);
		car.MoveWorldPos(new Vector3(1, 0, 5));
		// Touching the barrier's collider strips the car's lights and blows it along x; it is
		// inactive within 1.1 s.
		Physics.Touch(coll, Body(car));
		Assert.Empty(car.GetComponentsInChildren<ObstacleLight>());
		Frames(0.5f);
		Assert.True(car.MyWorldPos.x > 5);
		Frames(0.6f);
		Assert.False(car.gameObject.activeSelf);

		// Playing again at 15 s restarts the 20 s period. The barrier is still on 15 s later and
		// off 20.1 s after the latest play.
		Frames(15);
		barrier.PlayEffect(new Vector3(0, 0, 5));
		Frames(15);
		Assert.True(barrier.gameObject.activeSelf && coll.enabled);
		Frames(5.1f);
		Assert.False(barrier.gameObject.activeSelf || coll.enabled);
	}
}
