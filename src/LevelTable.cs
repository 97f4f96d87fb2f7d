using System;
using System.Collections.Generic;
using Dralavel;
using UnityEngine;

/// <summary> The levels, each the floors it lays in order. </summary>
[Serializable]
public class LevelTable
{
	public List<List<Floor>> levels = new List<List<Floor>>();

	[Serializable]
	public class Floor
	{
		public SpawnerType type;
		// An AirSpace that asks for a traffic signal.
		public bool trafficSignal;
		public float freeParam1;
		public float freeParam2;
		public float freeParam3;
	}
}

/// <summary> The stage's enemies: the colours that each kind may take. </summary>
[Serializable]
public class EnemyTable
{
	public List<EnemyInfo> enemies = new List<EnemyInfo>();

	public EnemyInfo GetEnemyInfo(SpawnerType type)
	{
		return enemies.Find(e => e.type == type);
	}

	[Serializable]
	public class EnemyInfo
	{
		public SpawnerType type;
		public Texture[] textures = new Texture[0];
		public bool HasColorVariation => textures.Length > 0;

		public Texture GetRandomTexture()
		{
			return textures[UnityEngine.Random.Range(0, textures.Length)];
		}
	}
}
