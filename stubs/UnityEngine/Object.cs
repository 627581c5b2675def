// Stand-in for Unity's object model: Object (with Unity's null for destroyed objects), GameObject,
// Component, Behaviour, MonoBehaviour, ScriptableObject, and Instantiate as a deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Marks a destroyed object with a flag that ==, != and the bool conversion treat as null,
	/// gives each object a counter id that serves as its hash, and hands destruction, cloning,
	/// activation and script bookkeeping to Engine.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal int id = NewId();
		internal static int NewId() { return ++nextId; }
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object {
			foreach (var b in Engine.Live()) if (b is T) return (T)(Object)b;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool template, keepOnLoad;
		public string tag = "Untagged";
		public bool isStatic;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Engine.AddToScene(this);
			components.Add(new Transform { gameObject = this });
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get { for (Transform t = transform; t != null; t = t.parentTransform) if (!t.gameObject.activeSelfFlag) return false; return true; }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.Reconcile(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req == typeof(Collider) ? typeof(BoxCollider) : req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) Engine.Register(mb);
			Engine.Reconcile(this);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) {
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return transform.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return transform.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return transform.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name) {
			// Compares the whole name only, so a path with '/' is not followed down the hierarchy,
			// unlike Unity.
			foreach (var go in Engine.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool engineAwoken;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>Unity 4's obsolete shortcut: whether the game object is active.</summary>
		public bool active { get { return go.activeInHierarchy; } set { go.SetActive(value); } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : class {
			var r = new List<T>();
			foreach (var c in go.components) if (!c.destroyed && c is T) r.Add(c as T);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class {
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class {
			var r = new List<T>();
			Collect(transform, r, includeInactive);
			return r.ToArray();
		}
		static void Collect<T>(Transform t, List<T> r, bool includeInactive) where T : class {
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (!c.destroyed && c is T) r.Add(c as T);
			foreach (var ch in t.children.ToArray()) Collect(ch, r, includeInactive);
		}

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		/// <summary>Called on a component of the engine's own after Instantiate copied its fields.</summary>
		internal virtual void OnCloned(Component original) { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set { if (enabledFlag == value) return; enabledFlag = value; Engine.Reconcile(go); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		internal int order;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject {
			var o = (T)Activator.CreateInstance(typeof(T), true);
			Host.Enable(o);
			return o;
		}
	}
}
