/*
 * Sets up a cliff floor. It applies the environment's road and deep-ground materials, runs the
 * base placement, and then asks GroundManager for ground at the resulting EndPos.
 */
using Dralavel;
using UnityEngine;

public class Cliff : BaseFloor
{
    [SerializeField] private Renderer centerFloor;
    [SerializeField] private Renderer deepTerrian;

    protected override void Place(LevelTable.Floor floorInfo)
    {
        UpdateCenterColor();

        base.Place(floorInfo);

        SingletonMonoBehaviour<GroundManager>.Instance.PutGround(this, EndPos, SideType.Ground, false);
    }

    protected override void UpdateCenterColor()
    {
        centerFloor.sharedMaterial = SingletonMonoBehaviour<EnvironmentManager>.Instance.PlayerRoadMat;
        deepTerrian.sharedMaterial = SingletonMonoBehaviour<EnvironmentManager>.Instance.DeepGroundMat;
    }
}
