/*
 * A bridge road that stretches its center floor along z to the lane length when its angle is
 * strictly between -5 and 5 and freeParam3 is not positive. It spawns obstacles only when
 * speedRate is positive.
 */
using Dralavel;
using UnityEngine;

public class BaseBridge : BilliardsCarRoad
{
	protected override void Place(LevelTable.Floor floorInfo)
	{
		base.Place(floorInfo);

		if (-5 < directAngle && directAngle < 5 && floorInfo.freeParam3 <= 0)
		{
			// 센터의 길이를 조정해준다
			Vector3 scale = centerFloor.transform.localScale;
			scale.z = laneLength;
			centerFloor.transform.localScale = scale;
		}

		if (speedRate <= 0)
		{
			StopCoroutine(obstacleCor);
		}
	}

	protected override void OnActivate()
	{
		if (speedRate <= 0)
		{
			return;
		}

		obstacleCor = StartCoroutine(SpawnObstacle());
	}
}
