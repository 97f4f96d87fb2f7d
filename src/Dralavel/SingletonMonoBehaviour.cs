using UnityEngine;

namespace Dralavel
{
	/// <summary> One of a kind in the scene, reached through Instance once it has woken. </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance { get; private set; }

		protected virtual void Awake()
		{
			Instance = this as T;
		}

		public void SetParent(GameStructure.Type type)
		{
			transform.SetParent(SingletonMonoBehaviour<GameStructure>.Instance.GetGroup(type));
		}
	}

	/// <summary> The scene's groups, one a Type, that objects are put under. </summary>
	public class GameStructure : SingletonMonoBehaviour<GameStructure>
	{
		public enum Type { Manager }

		[SerializeField] private Transform[] groups = default;

		public Transform GetGroup(Type type)
		{
			return groups[(int)type];
		}
	}
}
