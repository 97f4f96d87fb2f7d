/*
 * Moves the barrier to a Vector3 passed as the generic parameter and enables its trigger for 20
 * seconds. Any entering collider tagged Obstacle has its MapModel's obstacle notified with the
 * barrier position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dralavel;

[RequireComponent(typeof(Collider))]
public class BarrierEffect : BaseEffect
{
	private Collider myColl;
	private Coroutine cor = null;

	protected override void Awake()
	{
		base.Awake();

		myColl = GetComponent<Collider>();
		myColl.enabled = false;

		Stop();
	}

	public override void PlayEffect<T>(T param)
	{
		Vector3 pos = (Vector3)(object)param;
		transform.position = pos;

		Play();

		myColl.enabled = true;

		// Cancelling the earlier timer lets a replay run a full 20 seconds instead of ending
		// early.
		if (cor != null)
		{
			StopCoroutine(cor);
		}

		cor = StartCoroutine(Show());
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("Obstacle"))
		{
			Obstacle obs = (Obstacle)coll.GetComponent<MapModel>().MapObj;
			obs.OnCrashBarrier(transform.position);
		}
	}

	private IEnumerator Show()
	{
		yield return new WaitForSeconds(20f);
		Stop();
		myColl.enabled = false;
	}
}
