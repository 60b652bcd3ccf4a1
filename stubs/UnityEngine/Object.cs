// Stand-in for the Unity engine: objects, components, transforms, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in
		/// its min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal static List<(Object obj, float time)> doomed = new List<(Object, float)>();

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) doomed.Add((obj, Time.time + t));
		}

		internal virtual void DestroyNow() { destroyed = true; }

		// Removes what is due at the end of the frame.
		internal static void Flush()
		{
			Predicate<(Object obj, float time)> due = d => d.time <= Time.time + 1e-4f;
			var now = doomed.FindAll(due);
			doomed.RemoveAll(due);
			foreach (var d in now) if (d.obj) d.obj.DestroyNow();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		// Copies the whole hierarchy with every component; references inside it point at the copies.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			foreach (Transform t in source.transform.Subtree())
			{
				map[t.gameObject] = new GameObject();
				foreach (Component c in t.gameObject.components) map[c] = Activator.CreateInstance(c.GetType(), true);
			}
			foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.parentField = null;
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation;
			}
			GameObject.Wake();
			return (Object)map[original];
		}

		// Scripts keep their public fields; the engine's own parts keep all but their run state.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
						f.SetValue(to, Map(f.GetValue(from), map));
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			object copy;
			if (value == null) return null;
			if (map.TryGetValue(value, out copy)) return copy;
			if (value is Array array)
			{
				Array a = (Array)array.Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list) l.Add(Map(o, map));
				return l;
			}
			// Any other object, such as an instance of a serializable class, is shared between the
			// original and the clone here, unlike Unity, which gives the clone its own copy.
			return value;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		// A prefab is kept out of the scene: it gets no messages until cloned.
		[NonSerialized] public bool prefab;
		[NonSerialized] internal static List<GameObject> all = new List<GameObject>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool live { get { return !destroyed && activeInHierarchy && !transform.root.gameObject.prefab; } }

		/// <summary>
		/// Awake does not run here until the next Wake, unlike Unity, which calls it inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)components.FirstOrDefault(c => c is T); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string t)
		{
			return all.Where(g => g.tag == t && g.live).ToArray();
		}

		internal static List<T> Live<T>() where T : Component
		{
			return all.Where(g => g.live).SelectMany(g => g.components.OfType<T>())
				.Where(c => !(c is Behaviour b) || b.enabled).ToList();
		}

		// Awake, then OnEnable, for each component of an active object that has not woken yet.
		internal static void Wake()
		{
			foreach (Behaviour b in all.Where(g => g.live).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
				if (!b.awoken && b.gameObject.live)
				{
					b.awoken = true;
					b.OnAwake();
					if (b.enabled) b.OnEnabled();
				}
		}

		/// <summary>
		/// Deactivating calls no OnDisable in this stub, unlike Unity; only the change to active
		/// sends messages.
		/// </summary>
		public void SetActive(bool value)
		{
			var behaviours = transform.Subtree().SelectMany(t => t.gameObject.components.OfType<Behaviour>()).ToList();
			var before = behaviours.Where(b => b.live).ToList();
			activeSelf = value;
			foreach (Behaviour b in behaviours)
				if (b.live && !before.Contains(b))
				{
					bool woke = b.awoken;
					b.awoken = true;
					if (!woke) b.OnAwake();
					b.OnEnabled();
				}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is sent to the destroyed scripts here, unlike Unity.
		/// </summary>
		internal override void DestroyNow()
		{
			transform.parent?.children.Remove(transform);
			foreach (Transform t in transform.Subtree())
			{
				all.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
			}
		}

		public void SendMessage(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(new[] { this }, name, value, options);
		}

		public void SendMessageUpwards(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var up = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) up.Add(t.gameObject);
			Deliver(up, name, value, options);
		}

		public void SendMessageUpwards(string name, SendMessageOptions options) { SendMessageUpwards(name, null, options); }

		public void BroadcastMessage(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(transform.Subtree().Select(t => t.gameObject), name, value, options);
		}

		// Every script of an active object that has the method, whatever its access.
		static void Deliver(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets.ToList())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
						received |= b.Call(name, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + name + " has no receiver");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }

		public void SendMessage(string name, object value, SendMessageOptions options) { gameObject.SendMessage(name, value, options); }
		public void SendMessageUpwards(string name, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(name, value, options); }

		internal override void DestroyNow()
		{
			gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		[NonSerialized] internal bool awoken, started;

		/// <summary>
		/// Setting this to false calls no OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				bool was = live;
				on = value;
				if (awoken && !was && live) OnEnabled();
			}
		}

		internal bool live { get { return on && gameObject.live; } }

		internal virtual void OnAwake() { }
		internal virtual void OnEnabled() { }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal override void OnAwake() { Call("Awake"); }
		internal override void OnEnabled() { Call("OnEnable"); }

		// Calls the script's method of that name, with the value if it takes one.
		internal bool Call(string name, object value = null)
		{
			MethodInfo m;
			if (!methods.TryGetValue((GetType(), name), out m))
				methods[(GetType(), name)] = m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// Runs to the first yield now; the rest after Update of the frames that follow.
		public void StartCoroutine(IEnumerator routine)
		{
			// A yielded value other than WaitForSeconds, a nested IEnumerator included, only waits
			// one frame here, unlike Unity, which first runs a yielded IEnumerator to its end.
			if (routine.MoveNext())
				routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), Time.frameCount));
		}

		internal void RunCoroutines()
		{
			foreach (var r in routines.ToList())
				if (Time.frameCount > r.frame && Time.time + 1e-4f >= r.until)
				{
					routines.Remove(r);
					StartCoroutine(r.routine);
				}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
			}
		}

		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public int childCount { get { return children.Count; } }
		public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.Subtree()) yield return d;
		}
	}
}
