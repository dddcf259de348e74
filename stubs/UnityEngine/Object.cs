// Stand-in for the Unity engine (UnityEngine): the object model. Object, GameObject, Component,
// Behaviour, MonoBehaviour and coroutines, plain, written from what the scripts call. The frame loop
// that drives them is the host's (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	/// <summary>
	/// Takes one type only, while Unity's RequireComponent also has two- and three-type
	/// constructors; AddComponent adds a missing required component before the new one.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags;

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o is null && Dead(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, while Unity's ToString adds the type in parentheses after the name.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame, or after t scaled seconds.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj is not null) Host.destroys.Add((obj, Time.now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = src.CopyTree(null, map);
			foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.Activate();
			return map[original];
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(c) is Object v && map.TryGetValue(v, out var m)) f.SetValue(c, m);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Host.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var arr = Array.CreateInstance(type, found.Length);
			Array.Copy(found, arr, found.Length);
			return (Object[])arr;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, kept, isPrefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) { transform = new Transform { gameObject = this }; components.Add(transform); }
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

		/// <summary>
		/// Switching off only clears the flag: no OnDisable is sent to the tree's behaviours,
		/// unlike Unity, which calls OnDisable on every enabled behaviour that goes inactive.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == self) return;
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy) Activate();
		}

		/// <summary>Awake (once) and OnEnable for every behaviour of this active tree.</summary>
		internal void Activate()
		{
			if (!inScene || !activeInHierarchy) return;
			foreach (var c in components.ToArray()) if (c is Behaviour b) b.Wake();
			foreach (var t in transform.children.ToArray()) t.gameObject.Activate();
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name, false) { tag = tag, layer = layer, self = self, hideFlags = hideFlags };
			map[this] = go;
			foreach (var c in components)
			{
				var cc = c.CloneFor(go);
				go.components.Add(cc);
				map[c] = cc;
				if (cc is Transform t) { go.transform = t; t.children = new List<Transform>(); t.parentT = parent; parent?.children.Add(t); }
			}
			foreach (var child in transform.children) child.gameObject.CopyTree(go.transform, map);
			return go;
		}

		/// <summary>
		/// Only flags the tree and unlinks it; no OnDisable or OnDestroy is called, while Unity
		/// calls both on the behaviours of a destroyed object.
		/// </summary>
		internal void DestroyTree()
		{
			foreach (var t in transform.children.ToArray()) t.gameObject.DestroyTree();
			destroyed = true;
			foreach (var c in components) c.destroyed = true;
			transform.parent?.children.Remove(transform);
			Host.objects.Remove(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool all)
		{
			list.AddRange(components.OfType<T>());
			foreach (var t in transform.children) if (all || t.gameObject.activeSelf) t.gameObject.Collect(list, all);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.m_Type0.IsInstanceOfType)) Add((Component)Activator.CreateInstance(r.m_Type0));
			var c = new T();
			Add(c);
			return c;
		}
		void Add(Component c)
		{
			c.gameObject = this;
			if (c is Transform t)
			{
				t.CopyFrom(transform);
				components[components.IndexOf(transform)] = t;
				transform = t;
				return;
			}
			components.Add(c);
			if (c is Behaviour b && inScene && activeInHierarchy) b.Wake();
		}

		/// <summary>Calls the method on every behaviour; one that returns IEnumerator runs as a coroutine.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no behaviour handles is dropped silently here; Unity's default
			// SendMessage logs an error when there is no receiver.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}

		public static GameObject Find(string name)
		{
			var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			return Host.Live().FirstOrDefault(g => Matches(g.transform, parts, parts.Length - 1, name.StartsWith("/")));
		}
		static bool Matches(Transform t, string[] parts, int i, bool rooted)
		{
			if (t == null || t.name != parts[i]) return false;
			if (i == 0) return !rooted || t.parent == null;
			return Matches(t.parent, parts, i - 1, rooted);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws a
			// UnityException.
			return Host.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				// Setting enabled to false sends no OnDisable here, while Unity calls OnDisable on
				// an awake behaviour whose GameObject is active.
				if (value && awoken && gameObject.activeInHierarchy) Call("OnEnable");
			}
		}

		internal void Wake()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (on && !destroyed) Call("OnEnable");
		}

		internal override Component CloneFor(GameObject go)
		{
			var b = (Behaviour)base.CloneFor(go);
			b.awoken = b.started = false;
			return b;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls a message method, public or not; one that returns IEnumerator starts as a coroutine.</summary>
		internal bool Call(string method, object arg = null)
		{
			var type = GetType();
			if (!methods.TryGetValue((type, method), out var m))
			{
				for (var t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[(type, method)] = m;
			}
			if (m == null) return false;
			object result;
			// An exception from a message is rethrown with its own stack trace, so it escapes
			// Host.Frame; Unity logs such an exception and keeps running the other scripts.
			try { result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		double resumeAt = -1;
		Coroutine waitFor;
		int frame;

		internal void Step()
		{
			if (done) return;
			if (!routine.MoveNext()) { done = true; return; }
			object y = routine.Current;
			waitFor = null;
			resumeAt = -1;
			frame = Time.frameCount;
			if (y is WaitForSeconds w) resumeAt = Time.now + w.seconds;
			else if (y is Coroutine c) waitFor = c;
			else if (y is IEnumerator e) waitFor = owner.StartCoroutine(e);
		}

		internal bool Due()
		{
			if (waitFor != null) return waitFor.done;
			if (resumeAt >= 0) return Time.now >= resumeAt - 1e-6;
			return Time.frameCount > frame;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.now + time)); }
		public static void print(object message) { Debug.Log(message); }
	}
}
