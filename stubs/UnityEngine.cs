// Stand-in for the Unity engine: the members the game's scripts call, with Unity's meaning, and the
// host's side (Engine) that builds scenes and runs the player loop. No physics, renderer or audio output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			// Only a GameObject can be copied here, and any other argument fails the cast, unlike
			// Unity, whose Instantiate also takes a component and returns that component's copy.
			GameObject copy = ((GameObject)original).Clone(map, null);
			copy.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
				Engine.Remap(c, map);
			if (!Engine.loading)
				foreach (GameObject o in copy.Tree().Where(o => o.activeInHierarchy)) Engine.Wake(o);
			return copy;
		}

		/// <summary>
		/// A component passed here doomes its whole game object, unlike Unity, where destroying a
		/// component removes only that component.
		/// </summary>
		public static void Destroy(Object obj) { Engine.doomed.Add(obj as GameObject ?? ((Component)obj).gameObject); }
		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).kept = true; }
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public GameObject gameObject { get { return this; } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (Engine.loading || !Engine.objects.Contains(this)) return;
			foreach (GameObject o in Tree())
				if (o.activeInHierarchy) Engine.Wake(o);
				else Engine.Sleep(o);
		}

		internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree())); }

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			if (!Engine.loading && Engine.objects.Contains(this) && activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(o => o.components.OfType<T>()).ToArray(); }

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Send(m, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only an exact object name matches here, unlike Unity, where a name with slashes is also
		/// read as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that no object carries gives an empty array in this stub, unlike Unity, which
		/// throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray(); }

		internal GameObject Clone(Dictionary<object, object> map, Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component k = c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(map, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		// Unity keeps this on Behaviour and Collider; every component here carries it.
		public bool enabled = true;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, onEnabled, started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invocations.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invocations.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition, localEulerAngles;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = p;
			}
		}

		float yaw { get { return localEulerAngles.y + (_parent is null ? 0 : _parent.yaw); } }
		public Vector3 position
		{
			// A parent's localScale is ignored here, unlike Unity, where a child's local position
			// is scaled by its parents' scale before the rotation and offset are applied.
			get { return _parent is null ? localPosition : _parent.position + Rotate(_parent.yaw, localPosition); }
			set { localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
		}
		public Vector3 forward { get { return Rotate(yaw, new Vector3(0, 0, 1)); } }
		public Vector3 InverseTransformPoint(Vector3 point) { return Rotate(-yaw, point - position); }

		// Rotation about y only, as Unity turns a point by the euler angle y.
		static Vector3 Rotate(float degrees, Vector3 v)
		{
			double r = degrees * Mathf.Deg2Rad;
			return new Vector3((float)(v.x * Math.Cos(r) + v.z * Math.Sin(r)), v.y, (float)(v.z * Math.Cos(r) - v.x * Math.Sin(r)));
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI), Deg2Rad = (float)(Math.PI / 180);
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.stepTime; } }
	}

	// Set by the host: a tap releases the mouse button for one step; the joystick holds the axes.
	public static class Input
	{
		public static bool mouseUp;
		public static float horizontal, vertical;
		public static bool GetMouseButtonUp(int button) { return mouseUp && button == 0; }
		/// <summary>
		/// An axis name other than Horizontal or Vertical gives 0 in this stub, unlike Unity, which
		/// throws an ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0; }
	}

	// A sphere about the object's position.
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		Vector3 _velocity;
		public Vector3 velocity { get { return enabled ? _velocity : Vector3.zero; } }

		/// <summary>
		/// The motion is applied with no collision, no slope or step handling, and no return value,
		/// unlike Unity, whose Move stops at colliders and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion)
		{
			if (!enabled) return;
			transform.position = transform.position + motion;
			_velocity = motion / Time.deltaTime;
		}
	}

	// Keeps the parameters it is given.
	public class Animator : Component
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// A trigger stays true until it is set again, unlike Unity, where the animator resets a
		/// trigger once a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public class Texture : Object { }
	public class AudioClip : Object { }

	// Prints what starts and stops playing.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1f;
		/// <summary>
		/// A null clip throws here when its name is read, unlike Unity, where Play with no clip
		/// plays nothing.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log("Sound: play " + clip.name + (loop ? " (loop)" : "")); }
		public void Stop() { isPlaying = false; Debug.Log("Sound: stop " + clip.name); }
	}

	// Kept in a file, PLAYERPREFS_FILE (playerprefs.txt by default), so values survive a restart.
	public static class PlayerPrefs
	{
		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }
		static Dictionary<string, int> Read()
		{
			return !File.Exists(path) ? new Dictionary<string, int>()
				: File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}
		public static int GetInt(string key, int defaultValue) { return Read().TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		/// <summary>
		/// The type argument is ignored, unlike Unity, where an asset at the path that is not of
		/// that type gives null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) { return prefabs.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.nextLevel = name; }
		/// <summary>
		/// Only a log line is written, unlike Unity, which hands the URL to the platform to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}

	public class UnityException : Exception { }

	// Unity's Java bridge: a Java class name finds the stand-in class of the same full name.
	public class AndroidJavaObject : IDisposable
	{
		protected Type type;
		object target;

		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(type.GetMethod(methodName).Invoke(target, Unwrap(args))); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(type.GetMethod(methodName).Invoke(null, Unwrap(args))); }
		public T GetStatic<T>(string fieldName) { return Wrap<T>(type.GetField(fieldName).GetValue(null)); }
		/// <summary>
		/// Nothing is released here, unlike Unity, where Dispose frees the underlying Java
		/// reference.
		/// </summary>
		public void Dispose() { }

		static object[] Unwrap(object[] args) { return args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray(); }
		static T Wrap<T>(object value)
		{
			if (typeof(T) != typeof(AndroidJavaObject) || value == null) return (T)value;
			return (T)(object)new AndroidJavaObject { target = value, type = value.GetType() };
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { type = typeof(AndroidJavaClass).Assembly.GetType(className, true); }
	}

	// The host's side: registers scenes and prefabs, builds and loads scenes, runs the player loop.
	public static class Engine
	{
		public class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; }

		public static float stepTime = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invocations = new List<Invocation>();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static double time;
		internal static bool loading;
		internal static string nextLevel;

		// Forgets every object of the scene and all timers, as a new start of the player.
		public static void Reset()
		{
			foreach (GameObject o in objects) Kill(o);
			objects.Clear();
			invocations.Clear();
			doomed.Clear();
			touching.Clear();
			nextLevel = null;
			time = 0;
			Input.mouseUp = false;
			Input.horizontal = Input.vertical = 0;
		}

		// Builds objects as a scene file holds them, then wakes the active ones.
		public static void Load(Action build)
		{
			int first = objects.Count;
			loading = true;
			build();
			loading = false;
			foreach (GameObject o in objects.Skip(first).ToList())
				if (!o.destroyed && o.activeInHierarchy) Wake(o);
		}

		// Takes an object built in Load out of the scene and keeps it as the prefab at that path.
		public static void Prefab(string path, GameObject prefab)
		{
			foreach (GameObject o in prefab.Tree()) objects.Remove(o);
			Resources.prefabs[path] = prefab;
		}

		public static void Step()
		{
			time += stepTime;
			List<MonoBehaviour> pending;
			while ((pending = Live().Where(m => !m.started).ToList()).Count > 0)
				foreach (MonoBehaviour m in pending)
					if (Alive(m) && !m.started) { m.started = true; Send(m, "Start"); }
			foreach (MonoBehaviour m in Live()) if (Alive(m) && m.started) Send(m, "Update");
			// FixedUpdate runs once per step and after Update, with the trigger checks after both,
			// unlike Unity, where FixedUpdate and the physics that send trigger messages run
			// before Update, and FixedUpdate may run zero or several times per frame.
			foreach (MonoBehaviour m in Live()) if (Alive(m) && m.started) Send(m, "FixedUpdate");
			Triggers();
			foreach (Invocation i in invocations.ToList())
			{
				if (i.due > time + 1e-6 || !invocations.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat;
				else invocations.Remove(i);
				if (i.target) Send(i.target, i.method);
			}
			Input.mouseUp = false;
			foreach (GameObject o in doomed.ToList()) Remove(o);
			doomed.Clear();
			if (nextLevel != null)
			{
				string name = nextLevel;
				nextLevel = null;
				foreach (GameObject o in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Remove(o);
				Load(scenes[name]);
			}
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.awoken && m.enabled).ToList();
		}

		static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		// Sphere overlap of each enabled CharacterController with each trigger; enter and exit go to both objects.
		static void Triggers()
		{
			var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>(
				from c in colliders.OfType<CharacterController>()
				from t in colliders
				where t.isTrigger && t.gameObject != c.gameObject && Vector3.Distance(c.transform.position, t.transform.position) < c.radius + t.radius
				select ((Collider)c, t));
			foreach (var (c, t) in now.Except(touching)) { Message(t, "OnTriggerEnter", c); Message(c, "OnTriggerEnter", t); }
			foreach (var (c, t) in touching.Except(now)) { Message(t, "OnTriggerExit", c); Message(c, "OnTriggerExit", t); }
			touching = now;
		}

		static void Message(Collider to, string method, Collider other)
		{
			if (to) foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, method, other);
		}

		internal static void Wake(GameObject o)
		{
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList())
			{
				if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
				if (m.enabled && !m.onEnabled && o.activeInHierarchy) { m.onEnabled = true; Send(m, "OnEnable"); }
			}
		}

		internal static void Sleep(GameObject o)
		{
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().Where(m => m.onEnabled).ToList())
			{
				m.onEnabled = false;
				Send(m, "OnDisable");
			}
		}

		static void Remove(GameObject o)
		{
			if (o.destroyed) return;
			foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
			objects.Remove(o);
			o.transform.parent?.children.Remove(o.transform);
			Sleep(o);
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().Where(m => m.awoken)) Send(m, "OnDestroy");
			Kill(o);
		}

		static void Kill(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
		}

		// Calls a script's method by name, any access level; false when it has none.
		internal static bool Send(MonoBehaviour m, string name, object value = null)
		{
			var key = (m.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				for (Type t = m.GetType(); info == null && t != null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[key] = info;
			}
			if (info == null) return false;
			try { info.Invoke(m, info.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		// Points a copied component's references into the prefab at the copies, as Unity's Instantiate does.
		internal static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object copy)) f.SetValue(c, copy);
					else if (v is Object[] array)
					{
						var copies = (Object[])array.Clone();
						for (int i = 0; i < copies.Length; i++)
							if (copies[i] is not null && map.TryGetValue(copies[i], out object item)) copies[i] = (Object)item;
						f.SetValue(c, copies);
					}
				}
		}
	}
}
