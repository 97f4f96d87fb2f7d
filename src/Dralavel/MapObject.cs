using UnityEngine;

namespace Dralavel
{
	/// <summary>
	/// An object laid on the map from ObjectPutter's pool; an inactive one is free in the pool.
	/// </summary>
	public class MapObject : MonoBehaviour
	{
		public SpawnerType MySpawnerType { get; set; }
		public Vector3 MyWorldPos => transform.position;

		protected virtual void Awake()
		{
		}

		protected virtual void OnActivate()
		{
		}

		protected virtual void OnDeactivate()
		{
		}

		public void Activate()
		{
			gameObject.SetActive(true);
			OnActivate();
		}

		public void Deactivate()
		{
			OnDeactivate();
			gameObject.SetActive(false);
		}

		public void ChangeScale(Vector3 scale)
		{
			transform.localScale = scale;
		}

		public void MoveWorldPos(Vector3 pos)
		{
			transform.position = pos;
		}
	}

	/// <summary> The model of a map object: its collider leads back to the object above it. </summary>
	public class MapModel : MonoBehaviour
	{
		public MapObject MapObj { get; private set; }

		private void Awake()
		{
			MapObj = GetComponentInParent<MapObject>();
		}

		public void UpdateMaterialTexture(Texture texture)
		{
			Renderer model = GetComponent<Renderer>();
			model.sharedMaterial = new Material(model.sharedMaterial) { mainTexture = texture };
		}
	}
}
