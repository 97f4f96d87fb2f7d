/*
 * Checks that floors lay coins along a flat launch arc and that the player's touch collects them
 * only after the first frame has started the run, paying money and playing a sound for each coin,
 * with a praise effect after the river's five. It also checks that a coin effect drifts to the
 * player and goes back to the pool, that a coin can ride above a car, and that a billboard turns
 * with the camera.
 */
using System.Linq;
using Dralavel;
using UnityEngine;
using Xunit;
using static Play;

public class CoinTests
{
	// The arc that CoinSpawner gives a floor facing +z: launched flat, x along z.
	static Vector3 Arc(float x) => new Vector3(0, -9.81f * x * x / 800, x);

	[Fact]
	public void CoinsAreLaidOnTheArcCollectedOnceTheRunStartsAndPraised()
	{
		Build(Floor(SpawnerType.River), Floor(SpawnerType.Cliff));
		AirSpace early = Put<AirSpace>(SpawnerType.AirSpace);
		early.MoveWorldPos(new Vector3(0, 0, 100));
		early.Activate();
		early.Put(Floor(SpawnerType.AirSpace));
		Coin[] missed = All<Coin>();
		// This coin was laid and touched before the first frame, while the run has not started, so
		// it stays.
		Physics.Touch(Body(Player), Body(missed[0]));
		Assert.True(missed[0].gameObject.activeSelf);

		Time.Step(0.02f);
		Coin[] river = All<Coin>().Except(missed).Take(5).ToArray();
		Coin[] cliff = All<Coin>().Except(missed).Skip(5).ToArray();
		for (int i = 0; i < 5; i++)
		{
			// The river's coins start at (0, 1.7, 5) and are 2.5 apart along z; coin 2 at Arc(5)
			// has dropped 9.81·25/800 ≈ 0.31, so it sits at (0, 1.39, 10).
			Near(new Vector3(0, 1.7f, 5) + Arc(2.5f * i), river[i].MyWorldPos);
			Near(i < 4 ? Vector3.one * 0.5f : new Vector3(1, 0.8f, 1), river[i].transform.localScale);
			Near(new Vector3(0, 2.2f, 15) + Arc(5f * i), cliff[i].MyWorldPos);
			Near(new Vector3(1, 0.8f, 1), cliff[i].transform.localScale);
		}
		Vector3 facing = river[0].transform.forward;
		Time.Step(0.02f);
		Assert.NotEqual(facing, river[0].transform.forward);

		GameObject praise = Player.GetComponent<PlayerEffect>().GetComponentsInChildren<Transform>(true).Single(t => t.gameObject.name == "Praise").gameObject;
		foreach (Coin coin in river)
		{
			Physics.Touch(Body(Player), Body(coin));
			Assert.False(coin.gameObject.activeSelf);
		}
		// Four normal coins at 2 each and the big last one at 20 make 28.
		Assert.Equal(4 * 2 + 20, MoneyManager.Instance.EarnedMoney);
		Assert.Equal(5, All<CoinEffect>().Length);
		var played = SoundManager.Instance.GetComponent<AudioSource>().played;
		Assert.Equal("coin,coin,coin,coin,big coin", string.Join(",", played.Select(p => p.clip.name)));
		Assert.True(praise.activeSelf);
		Frames(1.1f);
		Assert.False(praise.activeSelf);

		// With the early floor's first coin left behind, collecting its other coins brings no
		// praise.
		foreach (Coin coin in missed.Skip(1))
		{
			Physics.Touch(Body(Player), Body(coin));
		}
		Assert.False(praise.activeSelf);
	}

	[Fact]
	public void CoinEffectDriftsToThePlayerAndCoinsFollowObstacles()
	{
		Build(Floor(SpawnerType.AirSpace));
		Time.Step(0.02f);
		CoinEffect effect = Put<CoinEffect>(SpawnerType.CoinEffect);
		effect.PlayEffect(new Vector3(5, 0, 0));
		float far = Vector3.Distance(effect.transform.position, Player.transform.position + Vector3.up * 0.5f);
		Frames(0.2f);
		// The effect aims half a unit above the player and must close at least half of the gap
		// within 0.2 s.
		Assert.True(Vector3.Distance(effect.transform.position, Player.transform.position + Vector3.up * 0.5f) < far / 2);
		Frames(0.4f);
		Assert.False(effect.gameObject.activeSelf);
		// Once finished, the effect is hidden, and the putter hands the same instance out again.
		Assert.Same(effect, Put<CoinEffect>(SpawnerType.CoinEffect));

		BaseCar car = Put<BaseCar>(SpawnerType.Car);
		car.Init(All<BaseFloor>()[0], 100);
		Coin coin = Put<Coin>(SpawnerType.Coin);
		coin.Activate(All<CoinSpawner>()[0], Coin.Type.Normal);
		coin.StartTrack(car, Vector3.up * 2);
		Frames(0.5f);
		Near(car.MyWorldPos + Vector3.up * 2, coin.MyWorldPos, 0.21f);
		Physics.Touch(Body(Player), Body(coin));
		Assert.False(coin.gameObject.activeSelf);
	}

	[Fact]
	public void BillboardKeepsFacingTheCamera()
	{
		Build();
		Time.Step(0.02f);
		Billboard board = GameScene.Add<Billboard>("Board", null);
		Transform cam = Camera.main.transform;
		board.StartBillboard();
		Near(cam.forward, board.transform.forward);
		cam.forward = Right;
		Time.Step(0.02f);
		Near(Right, board.transform.forward);
	}
}
