/*
 * Drives the continue panel, which appears after crashing into a car, and the level clear panel
 * through game time. Each test checks which parts are shown, which ads run, which scene loads next
 * and what is saved. The helpers build a road and crash into it, test whether a part is visible by
 * its child name, and report the scene loads caused by one more frame.
 */
using System.Linq;
using Dralavel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PanelTests
{
	// Builds a road and runs into a car on it, which shows the continue panel.
	static ContinuePanel Crash(bool build = true)
	{
		// With build false the current road is reused, so a second crash happens in the same run.
		if (build)
		{
			Build(Floor(SpawnerType.Billiards, 90, 4), Floor(SpawnerType.AirSpace));
			Time.Step(0.02f);
		}
		BaseCar car = Put<BaseCar>(SpawnerType.Car);
		car.Init(All<BilliardsRoad>()[0], 100, 0);
		Physics.Touch(Body(Player), Body(car));
		return All<ContinuePanel>().Single();
	}

	/// <summary>
	/// A part counts as shown only if an active object below the panel has that name, since
	/// GetComponentsInChildren skips inactive objects by default.
	/// </summary>
	static bool Shown(Component panel, string part) => panel.GetComponentsInChildren<Transform>().Any(t => t.gameObject.name == part);

	static string LoadedNext()
	{
		// Only the scenes loaded during this single 0.02 s frame are returned, joined with commas.
		int loads = Loaded.Count;
		Time.Step(0.02f);
		return string.Join(",", Loaded.Skip(loads));
	}

	[Fact]
	public void ContinuePanelCountsDownRevivesByVideoOnceThenRetries()
	{
		ContinuePanel panel = Crash();
		Assert.Same(GameStructure.Instance.GetGroup(GameStructure.Type.Manager), DralavelAdManager.Instance.transform.parent);
		Image gauge = panel.GetComponentInChildren<Image>();
		Assert.False(gauge.fillAmount < 1 || Shown(panel, "Title"));
		// The asserted 0.88–0.9 fill matches 1 − 1.1/10. The count later runs out within the 10.1
		// s used below.
		Frames(1.1f);
		Assert.InRange(gauge.fillAmount, 0.88f, 0.9f);
		Assert.True(Shown(panel, "Title"));
		panel.GetComponent<ContinueSystem>().OnTapContinue();
		Assert.False(panel.gameObject.activeSelf || AdsManager.SucceedContinueGameCall);
		Assert.True(GameManager.Instance.IsContinued && Player.MyState == PlayerInput.PlayerState.Run);

		// After one revive a second crash shows no gauge, so the video revive is offered once per
		// run. Giving up then records the failure, shows one interstitial and loads Game.
		Crash(false);
		Assert.Null(panel.GetComponentInChildren<Image>());
		int inters = ASCSDKInterface.Instance.IntersShown;
		panel.GetComponent<ContinueSystem>().OnTapCancel();
		Assert.Equal("Crashed", panel.FailureType);
		Assert.True(Shown(panel, "Title"));
		Assert.Equal(inters + 1, ASCSDKInterface.Instance.IntersShown);
		Assert.Equal("Game", LoadedNext());

		// The count runs out; then a video that is not watched gives up.
		panel = Crash();
		Frames(10.1f);
		Assert.Null(panel.GetComponentInChildren<Image>());
		// VideoWatched is restored right after the tap, so the later steps see a watched video
		// again.
		ASCSDKInterface.Instance.VideoWatched = false;
		panel.GetComponent<ContinueSystem>().OnTapContinue();
		ASCSDKInterface.Instance.VideoWatched = true;
		Assert.False(AdsManager.FailContinueGameCall);
		Assert.Equal("Game", LoadedNext());

		// With no video ready, the crash shows no gauge at all.
		ASCSDKInterface.Instance.VideoReady = false;
		panel = Crash();
		ASCSDKInterface.Instance.VideoReady = true;
		Assert.Null(panel.GetComponentInChildren<Image>());
	}

	[Fact]
	public void LevelClearPanelSavesTheRunAndLeavesForTheNextLevelOrTheSkinShop()
	{
		// At an unlock rate of 0.5 a Skin part shows and Next loads Game; at 1 the skin shop
		// button loads Garage.
		foreach (float unlock in new[] { 0.5f, 1 })
		{
			Build(Floor(SpawnerType.AirSpace));
			PlayerPrefs.SetFloat("SkinUnlockRate", unlock);
			PlayerPrefs.SetInt("BestScore", 10);
			int inters = ASCSDKInterface.Instance.IntersShown;
			Frames(1.2f);
			LevelClearPanel panel = All<LevelClearPanel>().Single();
			Assert.Equal(inters + 1, ASCSDKInterface.Instance.IntersShown);
			Assert.True(Shown(panel, "Label"));
			Assert.False(Shown(panel, "Next") || Shown(panel, "MoreCoin") || Shown(panel, "NewColor"));
			Assert.Equal(unlock < 1, Shown(panel, "Skin"));
			Frames(1);
			Assert.True(Shown(panel, "Next"));

			MoneyManager.Instance.EarnOnView(30);
			if (unlock < 1)
			{
				panel.OnTapNextButton();
			}
			else
			{
				panel.OnTapTransSkin();
			}
			Assert.Equal(unlock < 1 ? "Game" : "Garage", LoadedNext());
			// The 30 earned coins become both the money and the best score, replacing the preset
			// 10, and the level becomes 1.
			Assert.Equal((30, 30, 1), (PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("Level")));
		}
	}
}
