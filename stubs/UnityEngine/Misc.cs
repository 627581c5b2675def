// Stand-in for the rest of the engine the scripts touch: attributes, immediate-mode GUI (the host
// presses buttons and types text), drawing calls that draw nothing (GL, Gizmos), PlayerPrefs in a
// file, Resources, QualitySettings, Profiler, the device's Java bridge, and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Attribute classes here only hold their arguments, while GUI, GUILayout and PlayerPrefs keep
	/// static state across calls: a pressed button stays pressed until a frame shows it and
	/// GUILayout.EndFrame drops it, and preferences are read from the file once and written back on
	/// each change.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class RangeAttribute : PropertyAttribute {
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public sealed class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}
	public sealed class GUILayoutOption { }
	/// <summary>Draws nothing; the labels of the last OnGUI pass are kept for the host (Host.Labels).</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		internal static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text) { labels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}
	/// <summary>Buttons are pressed and text typed by the host (Host.PressButton, Host.TypeText).</summary>
	public static class GUILayout
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static string typed;
		static readonly HashSet<string> shown = new HashSet<string>();
		internal static void EndFrame() {
			// A press is only dropped once a frame has drawn that button, so a button off screen
			// keeps its press for a later frame.
			pressed.RemoveWhere(shown.Contains);
			shown.Clear();
		}
		public static void Label(string text, params GUILayoutOption[] options) { GUI.labels.Add(text); }
		/// <summary>
		/// Returns true on every call in the frame, until EndFrame runs, instead of on a user's
		/// click as in Unity.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) {
			shown.Add(text);
			return pressed.Contains(text);
		}
		public static string TextField(string text, params GUILayoutOption[] options) {
			if (typed == null) return text;
			string t = typed;
			typed = null;
			return t;
		}
		/// <summary>
		/// Returns value unchanged, so the slider never moves, unlike Unity, where the user can
		/// drag it.
		/// </summary>
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) { return value; }
		public static void Space(float pixels) { }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}

	/// <summary>Immediate drawing: the renderer, so nothing is drawn.</summary>
	public static class GL
	{
		public const int QUADS = 7, TRIANGLES = 4, LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void LoadOrtho() { }
		public static void Viewport(Rect r) { }
	}
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, read when first used.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}
		/// <summary>Forgets the values read, so the file is read again (another run of the game).</summary>
		internal static void Reload() { values = null; }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
			File.WriteAllLines(FilePath, lines);
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		/// <summary>
		/// Each Set, DeleteKey and DeleteAll writes the whole file at once, unlike Unity, which
		/// writes on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static float GetFloat(string key, float defaultValue = 0) {
			string v; float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
	}

	/// <summary>Objects the host registers by path; then data files Root/path.json, each an asset
	/// whose "m_Script" names its class and whose other members are its fields (a string stands
	/// for another resource by path); then the host's Loader of placeholders.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		public static Func<string, Type, Object> Loader;
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static void Register(string path, Object asset) { registered[path] = asset; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			Object o;
			if (registered.TryGetValue(path, out o)) return type.IsInstanceOfType(o) ? o : null;
			string file = Path.Combine(Root, path + ".json");
			o = File.Exists(file) ? Asset(path, File.ReadAllText(file)) : Loader != null ? Loader(path, type) : null;
			if (o != null) registered[path] = o;
			return type.IsInstanceOfType(o) ? o : null;
		}
		static Object Asset(string path, string json) {
			var data = Newtonsoft.Json.Linq.JObject.Parse(json);
			string script = (string)data["m_Script"];
			Type type = null;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (var t in a.GetTypes()) if (t.Name == script && typeof(Object).IsAssignableFrom(t)) type = t;
			var asset = (Object)Activator.CreateInstance(type, true);
			data.Remove("m_Script");
			var settings = new Newtonsoft.Json.JsonSerializerSettings { Converters = { new ByPath() } };
			Newtonsoft.Json.JsonConvert.PopulateObject(data.ToString(), asset, settings);
			asset.name = Path.GetFileName(path);
			if (asset is ScriptableObject) Host.Enable((ScriptableObject)asset);
			return asset;
		}
		/// <summary>A reference to another resource, written as its path.</summary>
		class ByPath : Newtonsoft.Json.JsonConverter
		{
			public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
			public override bool CanWrite { get { return false; } }
			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type t, object existing, Newtonsoft.Json.JsonSerializer s) {
				if (reader.Value == null) return null;
				Object o = Load((string)reader.Value, typeof(Object));
				if (o is GameObject && typeof(Component).IsAssignableFrom(t)) return ((GameObject)o).GetComponent(t);
				return t.IsInstanceOfType(o) ? o : null;
			}
			public override void WriteJson(Newtonsoft.Json.JsonWriter w, object v, Newtonsoft.Json.JsonSerializer s) { }
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// A fixed list, unlike Unity, which reads the levels from the project's quality settings.
		/// </summary>
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic", "Low", "High" };
		internal static int level;
		public static int antiAliasing;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// applyExpensiveChanges is ignored; only the stored level changes.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class Profiler
	{
		/// <summary>
		/// The .NET garbage collector's figures stand in for the Mono heap.
		/// </summary>
		public static uint GetMonoHeapSize() { return (uint)Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
	}

	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhone5C, iPhone5S }

	/// <summary>The device's Java side: GLES20's constant and glGetIntegerv, and java.nio.IntBuffer.
	/// The maximum texture size is a device setting.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static int MaxTextureSize = 4096;
		internal static void Reset() { MaxTextureSize = 4096; QualitySettings.level = 0; QualitySettings.antiAliasing = 0; }
		const int GL_MAX_TEXTURE_SIZE = 0x0D33;
		protected readonly string className;
		internal int[] buffer;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Dispose() { }
		public T Call<T>(string method, params object[] args) {
			if (method == "get" && buffer != null) return (T)(object)buffer[(int)args[0]];
			return default(T);
		}
		public void CallStatic(string method, params object[] args) {
			if (method == "glGetIntegerv" && (int)args[0] == GL_MAX_TEXTURE_SIZE) ((AndroidJavaObject)args[1]).buffer[0] = MaxTextureSize;
		}
		public T CallStatic<T>(string method, params object[] args) {
			if (method == "allocate" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(className) { buffer = new int[(int)args[0]] };
			return default(T);
		}
		public T GetStatic<T>(string field) {
			if (field == "GL_MAX_TEXTURE_SIZE") return (T)(object)GL_MAX_TEXTURE_SIZE;
			return default(T);
		}
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>A real HTTP GET. Hosts maps a host name to host:port on this machine (plain http),
	/// also read from the setting UNITY_WWW_HOSTS ("name=127.0.0.1:8080,..."). The frames do not
	/// run in real time, so the request is waited for when its state is first asked.</summary>
	public sealed class WWW : IDisposable
	{
		public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		string err;
		public readonly string url;
		public WWW(string url) {
			this.url = url;
			task = Get(Redirect(url));
		}
		static string Redirect(string url) {
			var env = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS");
			if (!string.IsNullOrEmpty(env))
				foreach (var pair in env.Split(',')) { var kv = pair.Split('='); if (kv.Length == 2) Hosts[kv[0].Trim()] = kv[1].Trim(); }
			var u = new Uri(url);
			string to;
			return Hosts.TryGetValue(u.Host, out to) ? "http://" + to + u.PathAndQuery : url;
		}
		async Task<string> Get(string u) {
			try {
				var r = await client.GetAsync(u).ConfigureAwait(false);
				string body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				return body;
			} catch (Exception e) {
				err = e.Message;
				return "";
			}
		}
		/// <summary>
		/// Blocks until the request ends and never gives false, unlike Unity, where isDone is false
		/// while loading.
		/// </summary>
		public bool isDone { get { task.Wait(); return true; } }
		public string error { get { task.Wait(); return err; } }
		public string text { get { return task.Result; } }
		public void Dispose() { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>The scripts only name this namespace.</summary>
	internal static class Namespace { }
}
