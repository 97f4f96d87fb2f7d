/*
 * Runs the continue screen after a failed stage. When revival is allowed, it starts a countdown
 * through ContinueSystem and drives the revive gauge from each tick. Choosing to continue plays a
 * rewarded video, then waits frame by frame for the ad result. A successful ad resumes play; a
 * cancel or a failed ad retries the stage and may show an interstitial.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Dralavel
{
    /// <summary>
    /// コンティニューに使用するパネル
    /// </summary>
    [RequireComponent(typeof(ContinueSystem))]
    public class ContinuePanel : Panel
    {
        /// <summary> true : 復活可能, false : 復活不可 </summary>
        public bool CanRevive { get; set; }
        public string FailureType { get; set; }
        [SerializeField]
        private ImageParts titleTransfer = null;
        /// <summary> Componentを予め入れておく </summary>
        private ContinueSystem continueSystem = null;
        private ReviveGauge reviveGauge = null;
        /// <summary>
        /// Last whole-second value seen, compared with the ceiling of each tick's counter.
        /// </summary>
        private int prevCount = 0;

        [SerializeField]
        [Range(5, 10)]
        private int continueTimeLimit = 5;
        /// <summary>
        /// Initializeを行う。
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // RequireComponent guarantees this lookup succeeds before the callbacks are registered
            // on it.
            continueSystem = GetComponent<ContinueSystem>();

            continueSystem.RegisterAction(
                OnCountDown,
                OnTimeOut,
                OnContinue,
                OnCancel);

            reviveGauge = GetComponentInChildren<ReviveGauge>(true);

            CanRevive = true;

            FailureType = string.Empty;
        }
        /// <summary>
        /// 表示する際の処理
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            // On this path no countdown starts, so the gauge is hidden and titleTransfer is left
            // as it was.
            if (!CanRevive || !AdsManager.Instance.succeedClock)
            {
                reviveGauge.Deactivate();

                return;
            }

            reviveGauge.InitFillAmount();

            continueSystem.StartCountDown(continueTimeLimit);
            // Seeding with the limit stops the first tick from counting as a change.
            prevCount = continueTimeLimit;

            titleTransfer.Deactivate();
        }
        /// <summary>
        /// カウントダウンが行われるたびに発火する処理
        /// </summary>
        /// <param name="counter"></param>
        private void OnCountDown(float counter)
        {
            reviveGauge.UpdateFillAmount(continueTimeLimit, counter);

            // With a limit of 10, counter 9.4 rounds up to 10 and is skipped, while 8.9 rounds up
            // to 9 and shows the title. With any lower limit, the count never steps down to 9, so
            // this never fires.
            if (Mathf.CeilToInt(counter) != prevCount)
            {
                prevCount = Mathf.CeilToInt(counter);
                if (prevCount == 9)
                {
                    titleTransfer.Activate();
                }
            }
        }

        private void OnTimeOut()
        {
            reviveGauge.Deactivate();
        }
        /// <summary>
        /// ゲームオーバーになる際に発火する処理
        /// </summary>
        private void OnCancel()
        {
            // A FailureType already set elsewhere is kept.
            if (FailureType == string.Empty)
            {
                FailureType = DralavelAdManager.Instance.GetCrashKey;
            }

            var ProgressRate = ((ThisStageManager)StageManager.Instance).ProgressRate;
            // AfterAds runs for any ProgressRate.
            if (ProgressRate < 0.15f) AfterAds();
            else                      AfterAds();

        }
        /// <summary>
        /// 復活する際に発火する処理
        /// </summary>
        private void OnContinue()
        {
            ShowAds();
        }

        private void AfterAds()
        {

            GameManager.Instance.Retry();
            titleTransfer.Activate();

            if (ASCSDKInterface.Instance.GetIntersFlag())
            {
                ASCSDKInterface.Instance.ShowInters();
            }

        }

        private void ShowAds()
        {
            AdsManager.Instance.ShowVideoEvent(VideoEvent.ContinueGame);
            StartCoroutine(ShowAdsCall());
        }

        private IEnumerator ShowAdsCall()
        {
            // Polls the static ad flags once per frame.
            while (true)
            {
                if (AdsManager.SucceedContinueGameCall)
                {
                    GameManager.Instance.Continue();

                    // Clearing the flag after handling keeps it from affecting the next ad
                    // request.
                    AdsManager.SucceedContinueGameCall = false;
                    break;
                }
                if (AdsManager.FailContinueGameCall)
                {

                    // A failed ad leads to the same retry as a cancel.
                    AfterAds();

                    AdsManager.FailContinueGameCall = false;


                    break;
                }

                yield return null;
            }
        }
    }
}
