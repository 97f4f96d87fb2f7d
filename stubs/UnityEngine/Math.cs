// Stand-in for the Unity engine (UnityEngine): plain maths, random numbers, time and triggers, with
// the members this project calls. No renderer, no physics solver.
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
		public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
		public static float Abs(float f) => System.Math.Abs(f);
		public static float Min(float a, float b) => System.Math.Min(a, b);
		public static int CeilToInt(float f) => (int)System.Math.Ceiling(f);
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		public static float value => (float)random.NextDouble();
		public static float Range(float min, float max) => min + value * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		internal static int frameCount;

		// The host's frame: loads a scene that was asked for, then runs Start, Update and the
		// coroutines that are due, as the engine's player loop does.
		public static void Step(float delta)
		{
			SceneManagement.SceneManager.LoadAsked();
			frameCount++;
			deltaTime = delta;
			time += delta;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour m in behaviours.Where(m => !m.started && m.enabled && m.gameObject.activeInHierarchy))
			{
				m.started = true;
				m.Send("Start");
			}
			foreach (MonoBehaviour m in behaviours.Where(m => m.started && m.enabled && m.gameObject.activeInHierarchy))
			{
				m.Send("Update");
			}
			foreach (MonoBehaviour m in behaviours)
			{
				m.StepCoroutines();
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The host says that two colliders touch: each side's object, and the object above it that
		// owns the body, hear OnTriggerEnter with the other collider.
		public static void Touch(Collider a, Collider b)
		{
			if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			Enter(a, b);
			Enter(b, a);
		}

		private static void Enter(Collider self, Collider other)
		{
			Rigidbody body = self.GetComponentInParent<Rigidbody>();
			foreach (GameObject target in new[] { self.gameObject, body?.gameObject }.Distinct().Where(g => g != null))
			{
				foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
				{
					m.Send("OnTriggerEnter", other);
				}
			}
		}
	}

	public static class LayerMask
	{
		private static readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string> { "Default" };

		// The project's layers are named as they are asked for.
		public static int NameToLayer(string name)
		{
			if (!names.Contains(name))
			{
				names.Add(name);
			}
			return names.IndexOf(name);
		}
	}
}
