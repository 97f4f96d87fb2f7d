using UnityEngine;

namespace Dralavel
{
	public static class DralavelMath
	{
		/// <summary> The vector's angle from the x axis, in degrees. </summary>
		public static float VecToDeg(Vector2 vec)
		{
			return Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The point of a throw at speed v0, deg degrees up, x along flatDir from where it starts.
		/// </summary>
		public static Vector3 GetParabolaPos(float v0, float deg, float x, Vector3 flatDir)
		{
			float rad = deg * Mathf.Deg2Rad;
			float vx = v0 * Mathf.Cos(rad);
			float y = x * Mathf.Sin(rad) / Mathf.Cos(rad) - Mathf.Abs(Physics.gravity.y) * x * x / (2 * vx * vx);
			return flatDir.normalized * x + Vector3.up * y;
		}
	}

	/// <summary>
	/// The kinds ObjectPutter pools: the level table names a floor's, a side's is its SideType with
	/// "Side".
	/// </summary>
	public enum SpawnerType
	{
		Coin, CoinEffect, BigCoinEffect, Car, Taxi, Bus, Train,
		AirSpace, River, Highway, Cliff, Billiards, Bridge, TrainBilliards,
		GroundSide, MapObjGroundSide, RiverSide, HighwaySide,
	}
}
