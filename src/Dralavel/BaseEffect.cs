using System;
using System.Collections;
using UnityEngine;

namespace Dralavel
{
	/// <summary> An effect is shown while it plays; a hidden one is free in ObjectPutter's pool. </summary>
	public class BaseEffect : MonoBehaviour
	{
		[SerializeField] private float duration = 1f;

		protected virtual void Awake()
		{
		}

		public virtual void PlayEffect<T>(T param)
		{
			Play();
		}

		public void Play()
		{
			gameObject.SetActive(true);
		}

		/// <summary> onEnd runs when the effect has played for its duration. </summary>
		public void Play(Action onEnd)
		{
			Play();
			StartCoroutine(WaitEnd(onEnd));
		}

		public void Stop()
		{
			gameObject.SetActive(false);
		}

		private IEnumerator WaitEnd(Action onEnd)
		{
			yield return new WaitForSeconds(duration);
			onEnd();
		}
	}

	/// <summary> While tracking, moves each frame toward the target plus the base position. </summary>
	public class TargetTracker : MonoBehaviour
	{
		[SerializeField] private float followRate = 10f;
		protected Transform target;
		protected Vector3 basePos;
		private bool isTrack;

		public void UpdateTarget(Transform target)
		{
			this.target = target;
		}

		public void UpdateBasePos(Vector3 basePos)
		{
			this.basePos = basePos;
		}

		public void UpdateIsTrack(bool isTrack)
		{
			this.isTrack = isTrack;
		}

		private void Update()
		{
			if (isTrack)
			{
				Vector3 goal = target.position + basePos;
				transform.position += (goal - transform.position) * Mathf.Min(1, followRate * Time.deltaTime);
			}
		}
	}

	/// <summary> Keeps at the base position from the target, in a coroutine on the runner. </summary>
	public class TargetTrackerCorutine : TargetTracker
	{
		private MonoBehaviour runner;
		private Coroutine cor;

		public void StartTrack(MonoBehaviour runner)
		{
			this.runner = runner;
			cor = runner.StartCoroutine(Track());
		}

		public void StopTrack()
		{
			if (runner != null)
			{
				runner.StopCoroutine(cor);
			}
		}

		private IEnumerator Track()
		{
			while (true)
			{
				transform.position = target.position + basePos;
				yield return null;
			}
		}
	}
}
