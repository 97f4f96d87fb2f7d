/*
 * Runs the level-clear screen: activation shows the label, hides the reward and navigation
 * buttons, and starts a coroutine that reveals them again over time, while an interstitial may be
 * shown through the SDK singleton. Both tap handlers that leave the screen save money and score
 * and increment the level before handing off to the game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Dralavel {

	public class LevelClearPanel : Panel {

		[SerializeField] BaseTextParts labelText = default;
		[SerializeField] MoreCoinButton moreCoinButton = default;
		[SerializeField] ButtonParts nextButton = default;
		[SerializeField] ButtonParts transSkinButton = default;
		[SerializeField] UnlockNewColorButton newColorButton = default;
		[SerializeField] GetCoinEffect coinEffect = default;
		[SerializeField] Skin.SkinButton skinButton = default;
		[SerializeField, Range(0.5f, 5)] float duration = 3f;
		float timer = 0f;

		/// <summary>
		/// Buttons are hidden before the coroutine starts, so none can be tapped until it reveals
		/// them.
		/// </summary>
		public override void Activate() {
			base.Activate();

			labelText.Activate();
			moreCoinButton.Deactivate();
			nextButton.Deactivate();
			transSkinButton.Deactivate();
			newColorButton.Deactivate();

			StartCoroutine(PlayPerformance(duration));

			if (ASCSDKInterface.Instance.GetIntersFlag()) {
				ASCSDKInterface.Instance.ShowInters();// ここでinterstitialをよぶ
			}
		}

		IEnumerator PlayPerformance(float _duration) {

			// An UnlockRate of exactly 1 keeps the skin shop button hidden.
			if (skinButton.UnlockRate != 1) { transSkinButton.Activate(); }
			// The next button stays hidden for this one second of scaled time.
			yield return new WaitForSeconds(1f);

			if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel == 49) {
			}

			nextButton.Activate();
		}

		void ShowAds() {
			if (SingletonMonoBehaviour<GameManager>.Instance.IsContinued) {
				AfterAds();
			} else {
			}
		}

		/// <summary>
		/// The hard cast throws InvalidCastException if the GameManager instance is not a
		/// ThisGameManager.
		/// </summary>
		void AfterAds() {
			((ThisGameManager)SingletonMonoBehaviour<GameManager>.Instance).TransNextLevel();
		}

		/// <summary>
		/// Saves earnings and score, increments the level, then moves to the next level.
		/// </summary>
		public void OnTapNextButton() {
			SingletonMonoBehaviour<MoneyManager>.Instance.SaveEarnMoney();
			SingletonMonoBehaviour<ScoreManager>.Instance.SaveCurrentScore();
			SingletonMonoBehaviour<LevelManager>.Instance.Increase();
			AfterAds();
		}

		public void OnTapMoreCoinButton() {
		}

		/// <summary>
		/// Credits moreCoinButton.MyPrice through EarnOnView, hides that button and shows the skin
		/// shop button one second later.
		/// </summary>
		void AfterAdsOfMoreCoin() {
			coinEffect.PlayEffect();
			SingletonMonoBehaviour<MoneyManager>.Instance.EarnOnView(moreCoinButton.MyPrice);
			moreCoinButton.Deactivate();
			StartCoroutine(LateAction(1f, () => transSkinButton.Activate()));
		}

		IEnumerator LateAction(float duration, System.Action lateAction) {
			yield return new WaitForSeconds(duration);
			lateAction();
		}

		public void OnTapNewColorButton() {
		}

		/// <summary>
		/// Same saves and level increment as OnTapNextButton, but goes to the garage instead.
		/// </summary>
		public void OnTapTransSkin() {
			SingletonMonoBehaviour<MoneyManager>.Instance.SaveEarnMoney();
			SingletonMonoBehaviour<ScoreManager>.Instance.SaveCurrentScore();
			SingletonMonoBehaviour<LevelManager>.Instance.Increase();
			((ThisGameManager)SingletonMonoBehaviour<GameManager>.Instance).TransGarageNow(false);
		}
	}
}
