// Stand-in for Unity's built-in components: Camera projection, colliders with ray casts and
// triggers, renderers, meshes, materials and textures (values only: drawing is the renderer's),
// Animation clip timing, AudioSource and ParticleSystem state, Rigidbody and TextMesh.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public RenderTexture targetTexture;
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get { foreach (var c in allCameras) if (c.tag == "MainCamera") return c; return null; }
		}
		public static Camera[] allCameras {
			get {
				var r = new List<Camera>();
				foreach (var go in Engine.SceneObjects())
					if (go.activeInHierarchy) foreach (var c in go.GetComponents<Camera>()) if (c.enabled) r.Add(c);
				r.Sort((a, b) => a.depth.CompareTo(b.depth));
				return r.ToArray();
			}
		}
		/// <summary>
		/// Draws nothing and fills no target texture, unlike Unity, which renders the camera's view
		/// on this call.
		/// </summary>
		public void Render() { }

		// x and y of the view volume at unit depth (perspective) or at any depth (orthographic).
		Vector2 HalfExtent {
			get {
				float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * aspect, h);
			}
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = HalfExtent;
			float s = orthographic ? 1 : l.z;
			return new Vector3((l.x / (s * h.x) + 1) * 0.5f, (l.y / (s * h.y) + 1) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector2 h = HalfExtent;
			float s = orthographic ? 1 : v.z;
			Vector3 l = new Vector3((v.x * 2 - 1) * h.x * s, (v.y * 2 - 1) * h.y * s, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 a = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 b = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1));
			return new Ray(a, b - a);
		}
	}

	public abstract class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger;
		public Vector3 center;
		public abstract Bounds bounds { get; }
		internal abstract bool LocalRaycast(Ray local, out float distance);
		/// <summary>Casts the ray in the collider's own space, so rotation and scale count.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			if (!on || !gameObject.activeInHierarchy) return false;
			var t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 e = t.InverseTransformPoint(ray.origin + ray.direction);
			float d;
			if (!LocalRaycast(new Ray(o, e - o), out d)) return false;
			Vector3 p = t.TransformPoint(o + (e - o).normalized * d);
			float dist = Vector3.Distance(ray.origin, p);
			if (dist > maxDistance) return false;
			hit.point = p; hit.distance = dist; hit.collider = this;
			return true;
		}
		protected Bounds WorldBounds(Bounds local) {
			var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
			Vector3 mn = local.min, mx = local.max;
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		Bounds Local { get { return new Bounds(center, size); } }
		public override Bounds bounds { get { return WorldBounds(Local); } }
		internal override bool LocalRaycast(Ray local, out float distance) { return Local.IntersectRay(local, out distance); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override Bounds bounds { get { return WorldBounds(new Bounds(center, Vector3.one * radius * 2)); } }
		internal override bool LocalRaycast(Ray local, out float distance) {
			Vector3 oc = local.origin - center;
			float b = Vector3.Dot(oc, local.direction), c = oc.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0) return false;
			float s = Mathf.Sqrt(disc);
			// A ray that starts inside the sphere gets the far side as its hit here; Unity's ray
			// casts do not report a collider they start inside.
			distance = -b - s >= 0 ? -b - s : -b + s;
			return distance >= 0;
		}
	}

	/// <summary>
	/// Hits and bounds come from the inherited box center and size, not from a mesh, unlike Unity's
	/// MeshCollider, which uses its shared mesh.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>
		/// The default mask -1 takes every layer, including Ignore Raycast, which Unity's default
		/// mask leaves out.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			bool found = false;
			foreach (var go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.GetComponents<Collider>()) {
					RaycastHit h;
					// Trigger colliders are skipped here, while Unity's ray casts hit them unless
					// told otherwise.
					if (!c.isTrigger && c.Raycast(ray, out h, distance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity) {
			return Raycast(new Ray(origin, direction), out hit, distance);
		}

		static readonly HashSet<long> touching = new HashSet<long>();
		/// <summary>OnTriggerEnter and OnTriggerExit between overlapping colliders when one is a trigger.</summary>
		internal static void Triggers() {
			var all = new List<Collider>();
			foreach (var go in Engine.SceneObjects())
				if (go.activeInHierarchy) foreach (var c in go.GetComponents<Collider>()) if (c.enabled) all.Add(c);
			var now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Overlap is judged by world bounding boxes, not collider shapes, and no
					// Rigidbody is needed; Unity needs one on either collider, and it also sends
					// OnTriggerStay, which this stub never does.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					long key = Key(a, b);
					now.Add(key);
					if (!touching.Contains(key)) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
				}
			foreach (var key in touching)
				if (!now.Contains(key)) {
					Collider a = Find(all, (int)(key >> 32)), b = Find(all, (int)key);
					if (a != null && b != null) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
				}
			touching.Clear();
			touching.UnionWith(now);
		}
		static long Key(Collider a, Collider b) { return ((long)a.id << 32) | (uint)b.id; }
		static Collider Find(List<Collider> all, int id) { return all.Find(c => c.id == id); }
		static void Send(Collider to, string message, Collider other) {
			// Disabled scripts get no trigger messages here; Unity sends trigger messages to
			// disabled MonoBehaviours too.
			foreach (var mb in to.GetComponents<MonoBehaviour>()) if (mb.onEnabled) Engine.Send(mb, message, other);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public float mass = 1;
		/// <summary>
		/// Velocity changes at once, and nothing applies it or gravity to the transform, unlike
		/// Unity, which moves the body in its physics step.
		/// </summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Renderer : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		Material shared, instance;
		public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
		/// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material {
			get {
				if (instance == null && shared != null) { instance = new Material(shared); shared = instance; }
				return instance;
			}
			set { shared = instance = value; }
		}
		public Bounds bounds {
			get {
				var mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				// Only the min and max corners are transformed, so a rotated object can get a
				// smaller box than Unity's, which encloses the whole rotated bounds.
				b.Encapsulate(transform.TransformPoint(local.min));
				b.Encapsulate(transform.TransformPoint(local.max));
				return b;
			}
		}
		internal override void OnCloned(Component original) { instance = null; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class MeshFilter : Component
	{
		Mesh shared, instance;
		public Mesh sharedMesh { get { return shared; } set { shared = value; instance = null; } }
		public Mesh mesh {
			get {
				if (instance == null) { instance = shared != null ? shared.Copy() : new Mesh(); shared = instance; }
				return instance;
			}
			set { shared = instance = value; }
		}
		internal override void OnCloned(Component original) { instance = null; }
	}

	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public sealed class Mesh : Object
	{
		/// <summary>
		/// These arrays are the mesh's own fields, so writing an element changes the mesh, whereas
		/// Unity's vertices, normals, uv and colors hand back copies.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		int[] indices = new int[0];
		/// <summary>
		/// Setting triangles leaves bounds as they are; Unity recalculates them on this assignment.
		/// </summary>
		public int[] triangles { get { return (int[])indices.Clone(); } set { indices = (int[])value.Clone(); } }
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public void RecalculateBounds() {
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void MarkDynamic() { }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; indices = new int[0]; }
		public int[] GetIndices(int submesh) { return (int[])indices.Clone(); }
		/// <summary>
		/// Topology and submesh are ignored, and one index list is kept for all submeshes, unlike
		/// Unity.
		/// </summary>
		public void SetIndices(int[] idx, MeshTopology topology, int submesh) { indices = (int[])idx.Clone(); }
		internal Mesh Copy() {
			return new Mesh {
				name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(),
				uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), indices = (int[])indices.Clone(), bounds = bounds
			};
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader, never null, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		static readonly List<string> properties = new List<string>();
		public static int PropertyToID(string name) {
			int i = properties.IndexOf(name);
			if (i < 0) { properties.Add(name); i = properties.Count - 1; }
			return i;
		}
		internal static string PropertyName(int id) { return properties[id]; }
		public static void WarmupAllShaders() { }
	}

	/// <summary>Keeps the property values set on it; SetPass draws nothing.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			shader = source.shader; renderQueue = source.renderQueue; name = source.name;
			foreach (var kv in source.values) values[kv.Key] = kv.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n, T fallback) { object v; return values.TryGetValue(n, out v) && v is T ? (T)v : fallback; }
		public void SetColor(string n, Color c) { values[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { values[n] = f; }
		public void SetFloat(int id, float f) { SetFloat(Shader.PropertyName(id), f); }
		public void SetColor(int id, Color c) { SetColor(Shader.PropertyName(id), c); }
		public Color GetColor(int id) { return GetColor(Shader.PropertyName(id)); }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetVector(string n, Vector4 v) { values[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetTexture(string n, Texture t) { values[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		/// <summary>
		/// True only for properties set on this material, whereas Unity answers from the shader's
		/// declared properties.
		/// </summary>
		public bool HasProperty(string n) { return values.ContainsKey(n); }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors) {
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void Apply() { }
		/// <summary>Copies from the active render target (blank: the renderer draws nothing), clamped to both.</summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			var src = RenderTexture.active;
			int sw = src != null ? src.width : Screen.width, sh = src != null ? src.height : Screen.height;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < 0 || sy < 0 || sx >= sw || sy >= sh) continue;
					SetPixel(destX + x, destY + y, src != null ? src.pixels[sy * sw + sx] : Color.black);
				}
		}
		public bool LoadImage(byte[] data) { return Png.Decode(data, this); }
		public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels); }
		internal void Resize(int w, int h, Color[] p) { width = w; height = h; pixels = p; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color[] pixels;
		public int depth;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			this.width = width; this.height = height; this.depth = depth;
			pixels = new Color[width * height];
		}
		public bool Create() { return true; }
		public void Release() { }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState : TrackedReference
	{
		internal bool playing;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public float weight;
		public bool enabled { get { return playing; } set { playing = value; } }
		public WrapMode wrapMode;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return clip.length > 0 ? time / clip.length : 1; } set { time = value * clip.length; } }
	}
	public class TrackedReference { }

	/// <summary>Plays named clips: each state's time advances with Time; clips move nothing (art).</summary>
	public sealed class Animation : Behaviour, IEnumerable, ITick
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationClip[] clips = new AnimationClip[0];
		Dictionary<string, AnimationState> states;
		readonly List<string> queue = new List<string>();

		Dictionary<string, AnimationState> States {
			get {
				if (states == null) {
					states = new Dictionary<string, AnimationState>();
					foreach (var c in clips) if (c != null) states[c.name] = new AnimationState { clip = c, wrapMode = c.wrapMode };
					if (clip != null && !states.ContainsKey(clip.name)) states[clip.name] = new AnimationState { clip = clip, wrapMode = clip.wrapMode };
				}
				return states;
			}
		}
		void Awake() { if (playAutomatically && clip != null) Play(); }
		internal override void OnCloned(Component original) { states = null; }

		public void AddClip(AnimationClip c, string newName) {
			c.name = newName;
			var list = new List<AnimationClip>(clips) { c };
			clips = list.ToArray();
			States[newName] = new AnimationState { clip = c, wrapMode = c.wrapMode };
		}
		public AnimationState this[string n] { get { AnimationState s; return States.TryGetValue(n, out s) ? s : null; } }
		public AnimationClip GetClip(string n) { var s = this[n]; return s != null ? s.clip : null; }
		public bool isPlaying { get { foreach (var s in States.Values) if (s.playing) return true; return false; } }
		public bool IsPlaying(string n) { var s = this[n]; return s != null && s.playing; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string n) {
			var s = this[n];
			if (s == null) return false;
			foreach (var o in States.Values) if (o != s) { o.playing = false; o.time = 0; }
			queue.Clear();
			// A stopped state starts from its own time (0 unless set); a playing one goes on.
			s.playing = true;
			return true;
		}
		public void CrossFade(string n) { Play(n); }
		/// <summary>
		/// No fading or blending: the named clip plays at once as with Play, and weight stays
		/// unchanged.
		/// </summary>
		public void CrossFade(string n, float fadeLength) { Play(n); }
		public void PlayQueued(string n) { if (isPlaying) queue.Add(n); else Play(n); }
		public void CrossFadeQueued(string n, float fadeLength) { PlayQueued(n); }
		public void Stop() { foreach (var s in States.Values) { s.playing = false; s.time = 0; } queue.Clear(); }
		public void Stop(string n) { var s = this[n]; if (s != null) { s.playing = false; s.time = 0; } }
		public void Rewind() { foreach (var s in States.Values) s.time = 0; }
		public void Rewind(string n) { var s = this[n]; if (s != null) s.time = 0; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		void ITick.Tick(float dt) {
			foreach (var s in States.Values) {
				if (!s.playing) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.clip.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) {
					s.time = 0;
					s.playing = false;
					if (queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); var q = this[next]; if (q != null) { q.time = 0; q.playing = true; } }
				}
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() { keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public int length { get { return keys.Length; } }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) {
			float s = (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
		}
		/// <summary>Hermite interpolation between keys, clamped at both ends.</summary>
		public float Evaluate(float t) {
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (t > b.time) continue;
				float dt = b.time - a.time, u = dt > 0 ? (t - a.time) / dt : 1;
				float u2 = u * u, u3 = u2 * u;
				return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * dt * a.outTangent
					+ (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Playing state and time of a clip; each play is printed as "sound NAME".</summary>
	public sealed class AudioSource : Behaviour, ITick
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, maxDistance = 500, minDistance = 1;
		public bool loop, playOnAwake = true, mute;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float oneShot;
		public bool isPlaying { get { return playing; } }
		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() {
			if (clip == null) return;
			playing = true;
			time = 0;
			Host.Print("sound " + clip.name);
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) {
			if (c == null) return;
			oneShot = Mathf.Max(oneShot, c.length);
			Host.Print("sound " + c.name);
		}
		public void Stop() { playing = false; time = 0; }
		void ITick.Tick(float dt) {
			oneShot -= dt;
			if (!playing || clip == null) return;
			time += dt * pitch;
			if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else { playing = false; time = 0; } }
		}
	}

	/// <summary>Emission state only: no particles are simulated.</summary>
	public sealed class ParticleSystem : Component, ITick
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10, startSize = 1, startLifetime = 5, startSpeed = 5, gravityModifier, duration = 5, time, playbackSpeed = 1;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		bool playing;
		public int safeCollisionEventSize { get { return 0; } }
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public int particleCount { get { return playing && enableEmission ? Mathf.Min(maxParticles, (int)(emissionRate * Mathf.Min(time, startLifetime))) : 0; } }
		void Awake() { if (playOnAwake) Play(); }
		public void Play() { playing = true; time = 0; }
		/// <summary>
		/// The withChildren flag is ignored here and in Stop(bool): child systems are always
		/// included, while Unity includes them only when it is true.
		/// </summary>
		public void Play(bool withChildren) { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.Play(); }
		/// <summary>
		/// particleCount drops to zero at once, while Unity lets live particles finish and only
		/// halts emission.
		/// </summary>
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.Stop(); }
		public void Clear() { time = 0; }
		/// <summary>
		/// Emits nothing, unlike Unity, which spawns the given count of particles.
		/// </summary>
		public void Emit(int count) { }
		public int GetCollisionEvents(GameObject go, CollisionEvent[] events) { return 0; }
		void ITick.Tick(float dt) {
			if (!playing) return;
			time += dt * playbackSpeed;
			if (!loop && time >= duration) playing = false;
		}
		public struct CollisionEvent
		{
			public Vector3 intersection, normal, velocity;
			public Collider collider;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public sealed class TextMesh : Component
	{
		public string text = "";
		public float lineSpacing = 1, characterSize = 1, offsetZ;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public struct LayerMask
	{
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
	}
}
