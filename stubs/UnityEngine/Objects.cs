// Stand-in for the Unity engine (UnityEngine): objects, components and their lifecycle, with the
// members this project calls. No renderer, no physics solver, no audio output.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones the object with its children and components; references inside the clone point at
		// the clone. The clone keeps the active state and wakes if it is active.
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = original.CloneTree(map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (System.Type t = c.GetType(); t != null; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object clone))
						{
							f.SetValue(c, clone);
						}
					}
				}
			}
			if (copy.activeSelf)
			{
				copy.Propagate(true);
			}
			return copy;
		}

		public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;
		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy)
			{
				m.Wake();
			}
			return c;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				Propagate(!was);
			}
		}

		// Awake (first time) and OnEnable, or OnDisable and the end of coroutines, through this
		// object and its active children.
		internal void Propagate(bool on)
		{
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
			{
				if (activeInHierarchy != on)
				{
					return;
				}
				if (on)
				{
					m.Wake();
				}
				else
				{
					m.Sleep();
				}
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.active)
				{
					child.gameObject.Propagate(on);
				}
			}
		}

		internal void Collect<T>(List<T> found, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(GetComponents<T>());
				foreach (Transform child in transform)
				{
					child.gameObject.Collect(found, includeInactive);
				}
			}
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			// The clone keeps the original's name unchanged, whereas Unity's Instantiate adds
			// "(Clone)" to it.
			var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.transform.CopyFrom(transform);
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components.Skip(1))
			{
				Component clone = c.Copy();
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			gameObject.Collect(found, includeInactive);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default;
		}

		/// <summary>
		/// Every field is copied as it is, private ones without SerializeField included, and lists
		/// or arrays stay shared with the original; Unity's Instantiate copies only serialized
		/// fields, gives the clone its own lists and arrays, and leaves other fields at their
		/// initial values.
		/// </summary>
		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> children = new List<Transform>();
		private Vector3 pos;
		private Vector3 fwd = Vector3.forward;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }
		public Vector3 up { get; private set; } = Vector3.up;
		public Vector3 right => new Vector3(up.y * fwd.z - up.z * fwd.y, up.z * fwd.x - up.x * fwd.z, up.x * fwd.y - up.y * fwd.x);

		// World position; children move with it.
		public Vector3 position
		{
			get => pos;
			set
			{
				Vector3 move = value - pos;
				pos = value;
				foreach (Transform child in children)
				{
					child.position += move;
				}
			}
		}

		// Turns the object to look along the value, keeping world up as near as it can.
		public Vector3 forward
		{
			get => fwd;
			set
			{
				fwd = value.normalized;
				up = (Vector3.up - fwd * fwd.y).normalized;
			}
		}

		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		// Turns about the object's up axis by eulers.y degrees.
		public void Rotate(Vector3 eulers)
		{
			// Only the y angle is used, as a turn about the object's own up; Unity's Rotate also
			// turns about the x and z axes.
			float rad = eulers.y * Mathf.Deg2Rad;
			fwd = fwd * Mathf.Cos(rad) + right * Mathf.Sin(rad);
		}

		internal void CopyFrom(Transform t)
		{
			pos = t.pos;
			fwd = t.fwd;
			up = t.up;
			localScale = t.localScale;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		private List<Coroutine> routines = new List<Coroutine>();

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(routine);
			routines.Add(c);
			c.MoveNext();
			return c;
		}

		public void StopCoroutine(Coroutine c)
		{
			if (c != null)
			{
				c.done = true;
			}
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabled && gameObject.activeInHierarchy)
			{
				Send("OnEnable");
			}
		}

		internal void Sleep()
		{
			if (enabled)
			{
				Send("OnDisable");
			}
			routines.ForEach(c => c.done = true);
			routines.Clear();
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.Due)
				{
					c.MoveNext();
				}
			}
			routines.RemoveAll(c => c.done);
		}

		// Calls the engine message (Awake, Start, Update, OnTriggerEnter ...) that the script or
		// its base classes declare, private ones included.
		internal void Send(string message, params object[] args)
		{
			for (System.Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
				{
					m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}

		internal override Component Copy()
		{
			var m = (MonoBehaviour)base.Copy();
			m.awoken = m.started = false;
			m.routines = new List<Coroutine>();
			return m;
		}
	}

	public sealed class Coroutine
	{
		private readonly IEnumerator routine;
		private int frame;
		private float wake;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		// null waits for the next frame, WaitForSeconds for that much time.
		internal bool Due => !done && Time.frameCount > frame && Time.time >= wake;

		internal void MoveNext()
		{
			done = !routine.MoveNext();
			frame = Time.frameCount;
			wake = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		public Texture mainTexture;

		/// <summary>
		/// Only the name and main texture are taken from the source; Unity's copy constructor
		/// copies its shader and all of its properties.
		/// </summary>
		public Material(Material source = null)
		{
			name = source?.name;
			mainTexture = source?.mainTexture;
		}
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing: each one-shot is recorded.
	public class AudioSource : Behaviour
	{
		public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			played.Add((clip, volumeScale));
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Disabled cameras are not skipped here, unlike Unity, where Camera.main is the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
	}
}
