/*
 * Map object that can show or hide an optional traffic-signal object and has an empty, overridable
 * crash hook.
 */
using Dralavel;
using UnityEngine;

public class BaseSide : MapObject
{
    [SerializeField]
    private GameObject trafficSignal;

    public void ShowTrafficSignal(bool show)
    {
        if (trafficSignal != null)
        {
            trafficSignal.SetActive(show);
        }
    }

    public virtual void OnCrash()
    {

    }
}
