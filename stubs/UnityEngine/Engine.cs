// Stand-in for the Unity player's main loop: message dispatch (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnGUI, OnPostRender, OnDisable, OnDestroy), coroutines, destruction and
// level loading, driven one frame at a time by the host (see Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal interface ITick { void Tick(float dt); }

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int order, building;
		internal static string pendingLevel;

		internal static void Clear() {
			foreach (var go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear();
			pendingLevel = null; building = 0;
		}

		internal static void AddToScene(GameObject go) { objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { mb.order = ++order; behaviours.Add(mb); }
		static bool Live(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.template; }
		internal static IEnumerable<GameObject> SceneObjects() {
			foreach (var go in objects.ToArray()) if (Live(go)) yield return go;
		}
		internal static IEnumerable<MonoBehaviour> Live() {
			foreach (var mb in behaviours.ToArray()) if (mb.onEnabled && !mb.destroyed) yield return mb;
		}

		// ---- messages ----
		static MethodInfo Find(Type t, string name, int args) {
			string key = t.FullName + "." + name + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				foreach (var c in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length == args) { m = c; break; }
			methods[key] = m;
			return m;
		}
		internal static object Send(object o, string name, params object[] args) {
			var m = Find(o.GetType(), name, args.Length);
			if (m == null) return null;
			try {
				object r = m.Invoke(o, args);
				if (r is IEnumerator && o is MonoBehaviour) StartCoroutine((MonoBehaviour)o, (IEnumerator)r);
				return r;
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		/// <summary>Brings each behaviour under go to the state its object's activity asks for.</summary>
		internal static void Reconcile(GameObject go) {
			if (building > 0 || go == null) return;
			foreach (var c in go.components.ToArray()) {
				var mb = c as MonoBehaviour;
				bool live = Live(go) && go.activeInHierarchy;
				if (c is ITick && live && !c.engineAwoken) { c.engineAwoken = true; Send(c, "Awake"); }
				if (mb == null || mb.destroyed) continue;
				if (live && !mb.awoken) {
					mb.awoken = true;
					Send(mb, "Awake");
					live = Live(go) && go.activeInHierarchy && !mb.destroyed;
				}
				bool want = live && mb.enabledFlag;
				if (want && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
				else if (!want && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
				if (!live) StopCoroutines(mb);
			}
			foreach (var ch in go.transform.children.ToArray()) Reconcile(ch.gameObject);
		}

		/// <summary>Runs build with messages held back, then wakes what it made in the order it was made.</summary>
		internal static void Build(Action build) {
			int first = objects.Count;
			building++;
			try { build(); } finally { building--; }
			if (building > 0) return;
			foreach (var go in objects.GetRange(first, objects.Count - first).ToArray())
				if (go.transform.parentTransform == null) Reconcile(go);
		}

		// ---- frame ----
		internal static void Starts() {
			while (true) {
				MonoBehaviour next = null;
				foreach (var mb in behaviours) if (mb.onEnabled && !mb.started && !mb.destroyed) { next = mb; break; }
				if (next == null) return;
				next.started = true;
				Send(next, "Start");
			}
		}
		internal static void Tick(float dt) {
			foreach (var go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					foreach (var c in go.components.ToArray()) {
						var t = c as ITick;
						if (t != null && (!(c is Behaviour) || ((Behaviour)c).enabledFlag)) t.Tick(dt);
					}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		static void Step(Coroutine co) {
			while (true) {
				if (co.stack.Count == 0) { co.done = true; return; }
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) {
					Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
					co.done = true;
					return;
				}
				if (!more) { co.stack.Pop(); continue; }
				object cur = e.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				co.wait = cur;
				co.waitFrame = Time.frameCount;
				var ws = cur as WaitForSeconds;
				if (ws != null) co.resumeAt = Time.time + ws.seconds;
				return;
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
		}
		internal enum Phase { Fixed, Update, EndOfFrame }
		internal static void Resume(Phase phase) {
			foreach (var co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				object w = co.wait;
				bool ready;
				if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
				else if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
				else if (phase != Phase.Update || Time.frameCount <= co.waitFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt - 1e-5f;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else ready = true;
				if (ready) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object o, float at) { toDestroy.Add(new KeyValuePair<Object, float>(o, at)); }
		internal static void DestroyDue() {
			var due = toDestroy.FindAll(p => p.Value <= Time.time + 1e-5f);
			toDestroy.RemoveAll(p => p.Value <= Time.time + 1e-5f);
			foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
		}
		internal static void DestroyNow(Object o) {
			var go = o as GameObject;
			if (go != null) {
				var all = go.GetComponentsInChildren<Component>(true);
				foreach (var c in all) {
					var mb = c as MonoBehaviour;
					if (mb != null && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
				}
				foreach (var c in all) {
					var mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				}
				foreach (var t in go.GetComponentsInChildren<Transform>(true)) {
					foreach (var c in t.gameObject.components) { c.destroyed = true; if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c); }
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				return;
			}
			var comp = o as Component;
			if (comp != null) {
				// Destroying a Transform silently does nothing here; Unity refuses it too but logs
				// an error.
				if (comp is Transform) return;
				var mb = comp as MonoBehaviour;
				if (mb != null) {
					if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
					if (mb.awoken) Send(mb, "OnDestroy");
					StopCoroutines(mb);
					behaviours.Remove(mb);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
			o.destroyed = true;
		}

		// ---- levels ----
		internal static void LoadPending() {
			string level = pendingLevel;
			if (level == null) return;
			pendingLevel = null;
			Action builder;
			if (!Host.scenes.TryGetValue(level, out builder)) {
				Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			var old = new List<GameObject>();
			foreach (var go in objects) if (!go.destroyed && go.transform.parentTransform == null && !go.template && !go.keepOnLoad) old.Add(go);
			foreach (var go in old) foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true))
				if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
			foreach (var go in old) if (!go.destroyed) DestroyNow(go);
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0;
			Host.Print("scene " + level);
			Build(builder);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var comp = original as Component;
			var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
			if (go == null) {
				var mat = original as Material;
				if (mat != null) return new Material(mat) { name = mat.name + "(Clone)" };
				// The copy is made without running a constructor, so fields that are not copied
				// stay zero or null instead of taking their initializers as in Unity, and with no
				// map nested serializable class instances stay shared with the original, where
				// Unity would copy them.
				var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				CopyFields(original, copy, null, original.GetType(), typeof(Object));
				copy.id = Object.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject result = null;
			Build(() => {
				result = CloneTree(go, null, map);
				result.name = go.name + "(Clone)";
				result.transform.localPosition = pos ?? go.transform.position;
				result.transform.localRotation = rot ?? go.transform.rotation;
				foreach (var pair in map) {
					var src = pair.Key as Component;
					if (src == null || src is Transform) continue;
					CopyFields(src, pair.Value, map, src.GetType(), src is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component));
					((Component)pair.Value).OnCloned(src);
				}
			});
			return comp != null ? (Object)map[comp] : result;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(src.name) { tag = src.tag, isStatic = src.isStatic, layer = src.layer };
			copy.activeSelfFlag = src.activeSelfFlag;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			map[src] = copy;
			map[src.transform] = copy.transform;
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour) Register((MonoBehaviour)cc);
				map[c] = cc;
			}
			foreach (var ch in src.transform.children) CloneTree(ch.gameObject, copy.transform, map);
			return copy;
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map, Type t, Type stop) {
			bool engine = t.Assembly == typeof(Object).Assembly;
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, 0));
				}
			var b = src as Behaviour;
			if (b != null) ((Behaviour)dst).enabledFlag = b.enabledFlag;
		}
		static object Remap(object v, Dictionary<object, object> map, int depth) {
			if (v == null || map == null) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object || v is string || v.GetType().IsValueType || depth > 8) return v;
			var arr = v as Array;
			if (arr != null) {
				var copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			var list = v as IList;
			if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			// Collections other than arrays and List<T>, such as a Dictionary, stay the same
			// object in the clone; Unity does not serialize them, so its clone keeps the field's
			// own initial value.
			if (v.GetType().IsSerializable && !(v is Delegate) && !(v is IEnumerable)) {
				var copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
				foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float resumeAt;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
