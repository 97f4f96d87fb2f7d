/*
 * Runs the coin pickup effect, which follows the player at an offset of 0.5 up. PlayEffect places
 * it, turns following on, and when playback ends turns following off and hides it.
 */
using Dralavel;
using UnityEngine;

public class CoinEffect : BaseEffect
{
    private TargetTracker targetTracker;

    protected override void Awake()
    {
        base.Awake();

        targetTracker = GetComponentInChildren<TargetTracker>();
        targetTracker.UpdateTarget(((ThisGameManager)SingletonMonoBehaviour<GameManager>.Instance).Player.transform);
        targetTracker.UpdateBasePos(Vector3.up * 0.5f);
    }

    public override void PlayEffect<T>(T param)
    {
        // param must be a boxed Vector3, or the cast throws InvalidCastException.
        Vector3 pos = (Vector3)(object)param;
        transform.position = pos;

        targetTracker.UpdateIsTrack(true);
        Play(() =>
        {
            targetTracker.UpdateIsTrack(false);
            gameObject.SetActive(false);
        });
    }
}
