// Stand-in for the Unity engine's player loop: runs the frames (Start, Update, invokes, coroutines,
// physics, deferred destroys, scene loads), copies objects for Instantiate and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>What the host drives: one call runs one frame of fixed length.</summary>
	public static class PlayerLoop
	{
		public static float frameTime = 1f / 30f;

		/// <summary>Does nothing once the app has quit.</summary>
		public static void Frame()
		{
			if (Application.hasQuit) return;
			Time.Advance();
			List<MonoBehaviour> behaviours = World.Running().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b._started))
			{
				if (!World.IsRunning(b)) continue;
				b._started = true;
				b.Message("Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b._started))
			{
				if (World.IsRunning(b)) b.Message("Update");
			}
			World.RunTimers();
			World.RunCoroutines();
			// Physics runs once per frame after Update and coroutines, using the scaled frame
			// time; Unity steps physics at a fixed rate before Update.
			Physics.Step(Time.deltaTime);
			World.EndOfFrame();
			Input.Clear();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
		}

		/// <summary>Forgets every object, timer and setting, as a restart of the app would.</summary>
		public static void Reset()
		{
			foreach (GameObject g in World.s_objects) g._destroyed = true;
			foreach (GameObject g in World.s_objects) g._components.ForEach(c => c._destroyed = true);
			World.s_objects.Clear();
			World.s_toDestroy.Clear();
			World.s_timers.Clear();
			World.s_coroutines.Clear();
			Physics.s_contacts.Clear();
			SceneManager.Clear();
			Resources.s_assets.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			Input.Clear();
			Input.acceleration = Vector3.zero;
			PlayerPrefs.s_path = null;
			Social.s_best.Clear();
			Application.hasQuit = false;
		}
	}

	internal static class World
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_toDestroy = new List<Object>();
		internal static readonly List<(Object owner, float due, Action action)> s_timers = new List<(Object, float, Action)>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		internal static IEnumerable<GameObject> SceneObjects() => s_objects.Where(g => g.inScene).ToList();

		internal static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform._children.SelectMany(t => Tree(t.gameObject)));

		internal static bool IsRunning(MonoBehaviour b) => !b._destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

		internal static IEnumerable<MonoBehaviour> Running() => SceneObjects().SelectMany(g => g._components).OfType<MonoBehaviour>().Where(IsRunning);

		/// <summary>Applies an activation change to the components of the part of the tree that follows it.</summary>
		internal static void ForActive(GameObject g, Action<Component> change)
		{
			foreach (Component c in g._components.ToList()) change(c);
			foreach (Transform t in g.transform._children.ToList())
				if (t.gameObject.activeSelf) ForActive(t.gameObject, change);
		}

		internal static void Schedule(Object owner, float delay, Action action) => s_timers.Add((owner, Time.time + delay, action));

		internal static void RunTimers()
		{
			foreach (var timer in s_timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
			{
				s_timers.Remove(timer);
				if (timer.owner) timer.action();
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToList())
			{
				if (!s_coroutines.Contains(c)) continue;
				// Each step waits one frame whatever value was yielded, even a timed wait. A
				// disabled behaviour also loses its coroutines here, while Unity stops them only
				// when the object is deactivated or destroyed.
				if (!IsRunning(c._owner) || !c._routine.MoveNext()) s_coroutines.Remove(c);
			}
		}

		internal static void EndOfFrame()
		{
			while (s_toDestroy.Count > 0)
			{
				List<Object> list = s_toDestroy.ToList();
				s_toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			SceneManager.LoadPending();
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is Component c)
			{
				if (c.gameObject.inScene && c.gameObject.activeInHierarchy) c.Disable();
				if (c._awoken) c.Message("OnDestroy");
				c.gameObject._components.Remove(c);
				c._destroyed = true;
				return;
			}
			GameObject g = (GameObject)o;
			bool live = g.inScene && g.activeInHierarchy;
			List<GameObject> tree = Tree(g).ToList();
			if (live) ForActive(g, comp => comp.Disable());
			foreach (Component comp in tree.SelectMany(t => t._components))
				if (comp._awoken) comp.Message("OnDestroy");
			g.transform.parent?._children.Remove(g.transform);
			foreach (GameObject t in tree)
			{
				t._destroyed = true;
				t._components.ForEach(comp => comp._destroyed = true);
				s_objects.Remove(t);
			}
			s_coroutines.RemoveAll(r => r._owner._destroyed);
		}

		/// <summary>Copies the hierarchy with its components' serialized fields; references inside it point at the copies.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeSelf) ForActive(copy, c => c.Enable());
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) copy.SetActive(false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source._components.Where(c => !(c is Transform)))
			{
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(World).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Engine objects map to their copies and arrays are copied item by item. Any other
		/// reference, such as a list, is shared with the original here, while Unity copies
		/// serialized lists and classes by value.
		/// </summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => PlayerLoop.frameTime * timeScale;
		public static float unscaledDeltaTime => PlayerLoop.frameTime;
		public static float time { get; internal set; }
		internal static void Advance() => time += deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host feeds holds for the next frame only; acceleration stays until changed.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// Mouse position, axes and mouse buttons give fixed zero or false here instead of reading
		/// a device as Unity does.
		/// </summary>
		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
		public static void PressKey(KeyCode key) => s_keys.Add(key);
		public static float GetAxis(string axisName) => 0;
		public static bool GetMouseButtonDown(int button) => false;
		internal static void Clear()
		{
			touches = new Touch[0];
			s_keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 here, where Unity reports the real display.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		public static Object Load(string path) => s_assets.TryGetValue(path, out Object o) ? o : null;
		public static void Add(string path, Object asset) => s_assets[path] = asset;

		/// <summary>A prefab: an object kept out of the scene, registered under its name.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject prefab = new GameObject(name) { _asset = true };
			Add(name, prefab);
			return prefab;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
		static int s_pending = -1, s_active = -1;

		/// <summary>Registers a scene's builder; the build index is the order of registration.</summary>
		public static void AddScene(string name, Action build) => s_scenes.Add((name, build));

		public static void LoadScene(int sceneBuildIndex) => s_pending = sceneBuildIndex;
		/// <summary>
		/// An unknown name sets the pending index to -1, so nothing loads and nothing is logged,
		/// while Unity logs an error.
		/// </summary>
		public static void LoadScene(string sceneName) => s_pending = s_scenes.FindIndex(s => s.name == sceneName);

		public static Scene GetActiveScene() => s_active < 0 ? new Scene() : new Scene { name = s_scenes[s_active].name };

		internal static void LoadPending()
		{
			if (s_pending < 0) return;
			int index = s_pending;
			s_pending = -1;
			foreach (GameObject root in World.SceneObjects().Where(g => g.transform.parent == null && !g._keep))
				Object.Destroy(root);
			World.EndOfFrame();
			s_active = index;
			s_scenes[index].build();
		}

		internal static void Clear()
		{
			s_scenes.Clear();
			s_pending = s_active = -1;
		}
	}
}
