// Stand-in for the Unity engine: attributes, PlayerPrefs in memory, scenes and UI, with the members
// this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) ? (float)v : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	// A scene asked for is loaded at the start of the next frame: the objects of the old one go,
	// and sceneLoaded lets the host build the new one.
	public static class SceneManager
	{
		private static Scene active;
		private static string asked;
		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string name)
		{
			asked = name;
		}

		internal static void LoadAsked()
		{
			if (asked == null)
			{
				return;
			}
			foreach (GameObject g in GameObject.all.ToArray())
			{
				g.SetActive(false);
			}
			GameObject.all.Clear();
			active = new Scene { name = asked };
			asked = null;
			sceneLoaded?.Invoke(active);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}
}

namespace TMPro
{
}
