/*
 * A car obstacle whose child lights show on activation and hide when it is launched or crashes
 * into a barrier. It honks on entering a near-miss area. On Start it may retexture its model with
 * a random texture from its spawner type's enemy entry.
 */
using Dralavel;
using UnityEngine;

public class BaseCar : Obstacle
{
	[SerializeField]
	private AudioClip hornSound;

	private ObstacleLight[] lights;

	[SerializeField]
	private Vector3 initScale;

	bool isTowCoin;
	const string AchievementKey = "BlowUpCarCount";

	protected override void Awake()
	{
		base.Awake();

		lights = GetComponentsInChildren<ObstacleLight>();
	}

	private void Start()
	{
		SetUp();
	}

	protected override void OnActivate()
	{
		base.OnActivate();

		for (int loop = 0; loop < lights.Length; loop++)
		{
			lights[loop].Show();
		}
	}

	public override void Launch()
	{
		for (int loop = 0; loop < lights.Length; loop++)
		{
			lights[loop].Hide();
		}

		base.Launch();
	}

	protected virtual void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("NearMissArea"))
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundType.SE, hornSound, SoundManager.Space.TwoD, 0, 0.5f);
		}
	}

	public override void OnCrashBarrier(Vector3 centerPos)
	{
		for (int loop = 0; loop < lights.Length; loop++)
		{
			lights[loop].Hide();
		}

		base.OnCrashBarrier(centerPos);
	}

	/// <summary>
	/// Builds a child named Model with the Obstacle tag and layer and a MapModel, which is what
	/// BarrierEffect's trigger looks for.
	/// </summary>
	protected void UpdateModel(GameObject prefab)
	{
		GameObject model = Instantiate(prefab);
		model.name = "Model";
		model.tag = "Obstacle";
		model.layer = LayerMask.NameToLayer("Obstacle");
		model.transform.SetParent(transform);
		model.transform.localScale = initScale;

		BoxCollider coll = model.AddComponent<BoxCollider>();
		Vector3 size = coll.size;
		// Trims the collider 0.01 narrower on x.
		size.x -= 0.01f;
		coll.size = size;

		mapModel = model.AddComponent<MapModel>();
	}

	private void SetUp()
	{
		var mgr = (ThisStageManager)SingletonMonoBehaviour<StageManager>.Instance;
		EnemyTable.EnemyInfo info = mgr.CurrentEnemyTable.GetEnemyInfo(MySpawnerType);
		// With no entry or no color variation, the model keeps its material.
		if (info != null && info.HasColorVariation)
		{
			mapModel.UpdateMaterialTexture(info.GetRandomTexture());
		}
	}
}
