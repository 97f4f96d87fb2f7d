/*
 * Highway side road that paints its pillars with the environment's tree material on Awake, and on
 * activation spawns at random intervals, runs at a random speed rate and puts ground at the
 * floor's end.
 */
using System;
using UnityEngine;

public class Highway : SideRoad
{
    [SerializeField]
    private Transform pillerParent;

    protected override void Awake()
    {
        base.Awake();
        UpdateState();
    }

    private void UpdateState()
    {
        //柱にマテリアルを付ける
        foreach (Transform piller in pillerParent)
        {
            piller.GetComponent<Renderer>().sharedMaterial = EnvironmentManager.Instance.TreeMat;
        }
    }

    public override void Activate(BaseFloor floor, Func<float> spawnInterval)
    {
        // The caller's spawnInterval is ignored; each call draws a new interval between 1 and 4.
        base.Activate(floor, () => { return UnityEngine.Random.Range(1f,4f); });

        // The speed rate is drawn once per activation, between 2 and 2.5.
        UpdateSpeedRate(UnityEngine.Random.Range(2f,2.5f));

        //地面生成
        GroundManager.Instance.PutGround(floor, floor.EndPos, SideType.MapObjGround, false);
    }
}
