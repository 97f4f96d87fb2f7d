/*
 * Builds the level table's first level and checks that its floors are laid end to start in table
 * order, each with the side its type calls for and the expected road and ground materials. It then
 * deactivates and reuses the first floor to check that its side goes with it and that its traffic
 * signal comes back only when asked for.
 */
using System.Linq;
using Dralavel;
using UnityEngine;
using Xunit;
using static Play;

public class StageTests
{
	[Fact]
	public void LevelIsLaidFloorAfterFloorWithSidesAndMaterials()
	{
		Build();
		Time.Step(0.02f);
		var level = GameScene.LevelTable.levels[0];
		// All lists objects in the order they were made, so floors[i] is the i-th floor laid.
		BaseFloor[] floors = All<BaseFloor>();
		Assert.Equal(level.Select(f => f.type), floors.Select(f => f.MySpawnerType));
		for (int i = 1; i < floors.Length; i++)
		{
			Near(floors[i - 1].EndPos, floors[i].MyWorldPos);
		}
		BaseSide[] sides = All<BaseSide>();
		EnvironmentManager env = EnvironmentManager.Instance;
		foreach (AirSpace air in floors.OfType<AirSpace>())
		{
			// AirSpace lays a GroundSide, River a RiverSide, Highway a HighwaySide.
			string kind = air.MySpawnerType.ToString().Replace("AirSpace", "Ground") + "Side";
			Assert.Contains(sides, s => s.MyWorldPos.z == air.EndPos.z && s.MySpawnerType.ToString() == kind);
			Assert.Same(env.PlayerRoadMat, air.GetComponentInChildren<Renderer>().sharedMaterial);
		}
		Cliff cliff = floors.OfType<Cliff>().Single();
		Assert.Contains(sides, s => s.MySpawnerType == SpawnerType.GroundSide && s.MyWorldPos.z == cliff.EndPos.z);
		// The cliff's renderers, in child order, carry the road material and then the deep ground
		// material.
		Assert.Equal(new[] { env.PlayerRoadMat, env.DeepGroundMat }, cliff.GetComponentsInChildren<Renderer>().Select(r => r.sharedMaterial));

		// The table asks for the first AirSpace's traffic signal; a floor used again must be asked again.
		AirSpace first = (AirSpace)floors[0];
		BaseSide side = sides[0];
		Assert.True(Signal(first));
		first.Deactivate();
		Assert.False(side.gameObject.activeSelf);
		// The deactivated floor goes back to the putter and is the one handed out next.
		Assert.Same(first, Put<AirSpace>(SpawnerType.AirSpace));
		first.Activate();
		first.Put(level[0]);
		Assert.False(Signal(first));
		first.Deactivate();
		first.Activate();
		first.PutTrafficSignal();
		first.Put(level[0]);
		Assert.True(Signal(first));
	}

	// The traffic signal of the side at the floor's end.
	static bool Signal(BaseFloor floor) => All<BaseSide>().Single(s => s.MyWorldPos.z == floor.EndPos.z)
		.GetComponentsInChildren<Transform>().Any(t => t.gameObject.name == "TrafficSignal");
}
