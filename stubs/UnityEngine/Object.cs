// Stand-in for the Unity engine's objects: GameObject, Component, Transform and MonoBehaviour,
// with Unity's lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	/// <summary>
	/// The type given is dropped here, so AddComponent never adds the required component, unlike
	/// Unity, which adds it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

	public class Object
	{
		internal bool _destroyed;
		[NonSerialized] string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) => (object)o == null || o._destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original) => World.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => World.Clone(original, position, rotation);

		/// <summary>Deferred to the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) World.s_toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go._keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			World.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _asset, _keep;
		bool _active = true;
		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			World.s_objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			_components.Add(c);
		}

		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
		internal bool inScene => !_destroyed && !root._asset;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool live = inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			if (live && !value) World.ForActive(this, c => c.Disable());
			_active = value;
			if (live && value) World.ForActive(this, c => c.Enable());
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (inScene && activeInHierarchy) c.Enable();
			return c;
		}

		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Components on inactive children are included here, unlike Unity's
		/// GetComponentsInChildren without arguments, which leaves inactive objects out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => World.Tree(this).SelectMany(g => g._components).OfType<T>().ToArray();

		/// <summary>
		/// A message with no method to take it is dropped silently here, while Unity's default
		/// SendMessage logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, params object[] args)
		{
			foreach (MonoBehaviour b in _components.OfType<MonoBehaviour>().ToList()) b.Message(methodName, args);
		}

		/// <summary>
		/// Only whole names are compared here, while Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => World.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => World.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		internal bool _awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual bool isEnabled => true;

		// Called when the component becomes active in the scene.
		internal void Enable()
		{
			if (!_awoken)
			{
				_awoken = true;
				Message("Awake");
			}
			if (isEnabled && !_destroyed) Message("OnEnable");
		}

		internal void Disable()
		{
			if (isEnabled && _awoken) Message("OnDisable");
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls a Unity message or an invoked method by name, private or public, as Unity does.</summary>
		internal void Message(string method, params object[] args)
		{
			if (!(this is MonoBehaviour)) return;
			Type type = GetType();
			if (!s_methods.TryGetValue((type, method), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == method));
				s_methods[(type, method)] = found = list.ToArray();
			}
			MethodInfo target = found.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (target == null) return;
			try
			{
				target.Invoke(this, target.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError("Exception in " + type.Name + "." + method + ": " + e.InnerException);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _rotation = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		/// <summary>Keeps the world position, as Unity's parent setter does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				_parent?._children.Remove(this);
				_parent = value;
				_parent?._children.Add(this);
				position = world;
			}
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		/// <summary>
		/// Position here is the parent's position plus the local offset, with no parent rotation or
		/// scale applied, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation { get { return _rotation; } set { _rotation = value; } }
		public Vector3 eulerAngles { get { return _rotation.eulerAngles; } set { _rotation = Quaternion.Euler(value); } }

		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal override bool isEnabled => _enabled;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				bool live = _awoken && gameObject.inScene && gameObject.activeInHierarchy;
				if (live && !value) Message("OnDisable");
				_enabled = value;
				if (live && value) Message("OnEnable");
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _started;

		/// <summary>Runs the method by name after the delay, in scaled time.</summary>
		public void Invoke(string methodName, float time)
		{
			World.Schedule(this, time, () => Message(methodName));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			if (routine.MoveNext()) World.s_coroutines.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			World.s_coroutines.RemoveAll(c => c._owner == (object)this);
		}
	}
}
