/*
 * Runs a per-frame countdown coroutine that reports the remaining time to one callback and fires
 * the time-out callback once the time reaches zero. The tap handlers stop the countdown early and
 * fire the continue or cancel callback. The callbacks are called unguarded, so RegisterAction must
 * run before StartCountDown.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dralavel
{
	/// <summary>
	/// Counts the continue time down; the panel's continue and give-up buttons call the tap handlers.
	/// </summary>
	public class ContinueSystem : MonoBehaviour
	{
		private Action<float> onCountDown;
		private Action onTimeOut;
		private Action onContinue;
		private Action onCancel;
		private Coroutine countDown;

		public void RegisterAction(Action<float> onCountDown, Action onTimeOut, Action onContinue, Action onCancel)
		{
			this.onCountDown = onCountDown;
			this.onTimeOut = onTimeOut;
			this.onContinue = onContinue;
			this.onCancel = onCancel;
		}

		public void StartCountDown(float limit)
		{
			countDown = StartCoroutine(CountDown(limit));
		}

		private IEnumerator CountDown(float counter)
		{
			// The first report is the full limit, because deltaTime is only subtracted after each
			// yield. With a limit of 10 and 0.02 s frames it reports about 500 times, and the last
			// value can be just above zero.
			while (counter > 0)
			{
				onCountDown(counter);
				yield return null;
				counter -= Time.deltaTime;
			}
			onTimeOut();
		}

		public void OnTapContinue()
		{
			StopCoroutine(countDown);
			onContinue();
		}

		public void OnTapCancel()
		{
			StopCoroutine(countDown);
			onCancel();
		}
	}
}
