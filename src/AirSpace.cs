/*
 * A floor segment that, when placed, asks the GroundManager singleton to put ground at its end
 * position with its side type and the traffic-signal flag. It then sets its center renderer to the
 * player road material. OnActivate clears the flag, so PutTrafficSignal counts only if called
 * after activation and before Place, the only place the flag is read.
 */
using Dralavel;
using UnityEngine;

public class AirSpace : BaseFloor
{
	[SerializeField]
	protected SideType sideType;

	bool putTrafficSignal;

	[SerializeField]
	protected Renderer centerFloor;

	protected BaseSide mySide;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		putTrafficSignal = false;
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();

		if (mySide != null)
		{
			mySide.Deactivate();
		}
	}

	protected override void Place(LevelTable.Floor floorInfo)
	{
		base.Place(floorInfo);
		mySide = SingletonMonoBehaviour<GroundManager>.Instance.PutGround(this, EndPos, sideType, putTrafficSignal);
		UpdateCenterColor();
	}

	protected override void UpdateCenterColor()
	{
		// Without a center renderer there is nothing to recolor.
		if (centerFloor == null)
		{
			return;
		}

		centerFloor.sharedMaterial = SingletonMonoBehaviour<EnvironmentManager>.Instance.PlayerRoadMat;
	}

	public void PutTrafficSignal()
	{
		putTrafficSignal = true;
	}
}
