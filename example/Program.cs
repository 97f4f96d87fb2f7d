// Does the host's part (Unity's): loads the game scene, steps frames of 0.02 s, says which
// colliders touch, taps the panels' buttons, and prints what the game does.
using System;
using System.Collections.Generic;
using System.Linq;
using Dralavel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Seeds Unity's random numbers from the first argument, or 41, so a run with the same seed
// repeats.
UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 41);
// Holds pairs of a player collider and another collider that are in reach, so each pair is touched
// once on entering and again only after it has left.
var touching = new HashSet<(Collider, Collider)>();
// Holds the objects reported as active in the previous frame; only objects not in it are printed.
var shown = new HashSet<MonoBehaviour>();
int level = 0, money = 0, inters = 0;
var state = PlayerInput.PlayerState.Wait;
// float.MaxValue means no time limit and no tap pending.
float end = float.MaxValue, tapAt = float.MaxValue;

void Say(string what) => Console.WriteLine($"{Time.time,6:0.00}s  {what}");

SceneManager.sceneLoaded += scene =>
{
	Say($"scene {scene.name} loaded");
	if (scene.name == "Game")
	{
		GameScene.Build();
		Say($"level {level = LevelManager.Instance.ShownCurrentLevel}");
		// A run stops 4 s after shown level 2 loads, that is, once one level has been cleared.
		end = level == 2 ? 4 + Time.time : end;
	}
	// A reload builds a new scene, so the contacts, the printed money and the player state are
	// reset with it.
	touching.Clear();
	money = 0;
	state = PlayerInput.PlayerState.Wait;
};
SceneManager.LoadScene("Game");
while (Time.time < end && Time.time < 600)
{
	Time.Step(0.02f);
	PlayerInput player = ((ThisGameManager)GameManager.Instance).Player;
	Collider[] mine = player.GetComponentsInChildren<Collider>();
	foreach (Collider a in mine)
	{
		foreach (Collider b in Object.FindObjectsOfType<Collider>().Except(mine))
		{
			// Reach is measured between transform positions: 3 for the near-miss area and 2 for
			// other colliders.
			if (Vector3.Distance(a.transform.position, b.transform.position) > (a.CompareTag("NearMissArea") ? 3 : 2))
			{
				touching.Remove((a, b));
			}
			else if (touching.Add((a, b)))
			{
				Physics.Touch(a, b);
			}
		}
	}

	var active = Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is MapObject || m is Panel || m.gameObject.name == "Praise").ToList();
	var coins = active.OfType<Coin>().Except(shown).Count();
	if (coins > 0)
	{
		Say($"{coins} coins laid");
	}
	foreach (MonoBehaviour m in active.Except(shown).Where(m => !(m is Coin)))
	{
		Say(m is MapObject o ? $"{o.GetType().Name} ({o.MySpawnerType}) at {o.MyWorldPos}" : m.gameObject.name + " shown");
		// A tap is due one second after a continue panel or the Next button appears.
		tapAt = m is ContinuePanel || m.gameObject.name == "Next" ? Time.time + 1 : tapAt;
	}
	shown = new HashSet<MonoBehaviour>(active);
	if (MoneyManager.Instance.EarnedMoney != money)
	{
		Say($"coin collected: money earned {money = MoneyManager.Instance.EarnedMoney}");
	}
	if (player.MyState != state)
	{
		Say($"player {state = player.MyState}");
	}
	if (ASCSDKInterface.Instance.IntersShown != inters)
	{
		Say($"interstitial shown ({inters = ASCSDKInterface.Instance.IntersShown})");
	}
	if (Time.time >= tapAt)
	{
		tapAt = float.MaxValue;
		var continuePanel = Object.FindObjectsOfType<ContinuePanel>().FirstOrDefault();
		var system = continuePanel?.GetComponent<ContinueSystem>();
		// GetComponentInChildren skips inactive objects, so this is true only while the gauge is
		// shown.
		bool canRevive = continuePanel?.GetComponentInChildren<ReviveGauge>() != null;
		Say(continuePanel == null ? "tap Next" : canRevive ? "tap Continue (video)" : "tap Give up");
		if (continuePanel == null)
		{
			Object.FindObjectsOfType<LevelClearPanel>()[0].OnTapNextButton();
		}
		else if (canRevive)
		{
			system.OnTapContinue();
		}
		else
		{
			system.OnTapCancel();
		}
	}
}
Say($"saved money {PlayerPrefs.GetInt("Money")}, best score {PlayerPrefs.GetInt("BestScore")}");
