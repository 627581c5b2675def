// The host's surface of the engine stand-in: what the Unity player does around the scripts. It
// runs one frame at a time, loads a scene by calling a registered builder, feeds touches, mouse
// and keys, and prints each scene load, log line, sound played and quit through Print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		static readonly List<KeyCode> keys = new List<KeyCode>();
		static float fixedAccum;
		static int nextFinger;

		/// <summary>Length of one frame in seconds, unless the game sets Application.targetFrameRate.</summary>
		public static float FrameTime = 1f / 30f;
		static float Step { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : FrameTime; } }
		/// <summary>Every line the game prints (scene loads, log lines, sounds, quit) goes here.</summary>
		public static event Action<string> Output;
		public static bool QuitRequested { get; internal set; }

		public static void Print(string line) {
			if (Output != null) Output(line); else Console.WriteLine(line);
		}

		/// <summary>Forgets every object, scene builder, input and time: a fresh player.</summary>
		public static void Reset() {
			Engine.Clear();
			scenes.Clear(); touchFrames.Clear(); keys.Clear(); Resources.registered.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); AndroidJavaObject.Reset();
			fixedAccum = 0; QuitRequested = false; Output = null; Application.loadedLevelName = null; Application.targetFrameRate = -1;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		/// <summary>Loads a scene now, as a level load at the end of a frame would.</summary>
		public static void LoadScene(string name) { Engine.pendingLevel = name; Engine.LoadPending(); }
		/// <summary>Creates objects with their messages held back until build returns, as a scene load does.</summary>
		public static void Build(Action build) { Engine.Build(build); }
		/// <summary>A prefab template: it and its children get no messages; Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go.template = true;
			return go;
		}
		/// <summary>Wakes an asset made by the host once its fields are set (Awake, OnEnable).</summary>
		public static void Enable(ScriptableObject asset) { Engine.Send(asset, "Awake"); Engine.Send(asset, "OnEnable"); }

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame() {
			Time.BeginFrame(Step);
			Input.BeginFrame(touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0], keys);
			keys.Clear();
			Engine.Starts();
			fixedAccum += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0) {
				fixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var mb in Engine.Live()) if (mb.started) Engine.Send(mb, "FixedUpdate");
				Physics.Triggers();
				Engine.Resume(Engine.Phase.Fixed);
			}
			Time.deltaTime = frameDelta;
			foreach (var mb in Engine.Live()) if (mb.started) Engine.Send(mb, "Update");
			Engine.Resume(Engine.Phase.Update);
			foreach (var mb in Engine.Live()) if (mb.started) Engine.Send(mb, "LateUpdate");
			Engine.Tick(Time.deltaTime);
			GUI.labels.Clear();
			foreach (var mb in Engine.Live()) if (mb.started) Engine.Send(mb, "OnGUI");
			foreach (var mb in Engine.Live()) if (mb.GetComponent<Camera>() != null) Engine.Send(mb, "OnPostRender");
			GUILayout.EndFrame();
			Engine.Resume(Engine.Phase.EndOfFrame);
			Engine.DestroyDue();
			Engine.LoadPending();
		}
		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += Step) Frame();
		}

		/// <summary>A tap: the touch begins, stays for a frame, then ends, each in its own frame.</summary>
		public static void Tap(Vector2 at) { Drag(at, at, 2); }
		/// <summary>A finger put down at from, moved to to over the given frames, then lifted.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames) { Drag(new[] { from, to }, frames); }
		/// <summary>A finger put down at the first point, moved through the others, then lifted.</summary>
		public static void Drag(Vector2[] path, int framesPerSegment) {
			int id = nextFinger++;
			touchFrames.Enqueue(new[] { new Touch(id, path[0], TouchPhase.Began) });
			for (int s = 1; s < path.Length; s++)
				for (int i = 1; i <= framesPerSegment; i++)
					touchFrames.Enqueue(new[] { new Touch(id, Vector2.Lerp(path[s - 1], path[s], (float)i / framesPerSegment),
						path[s - 1] == path[s] ? TouchPhase.Stationary : TouchPhase.Moved) });
			touchFrames.Enqueue(new[] { new Touch(id, path[path.Length - 1], TouchPhase.Ended) });
		}
		/// <summary>Runs frames until every queued touch has been fed.</summary>
		public static void FeedInput() { while (touchFrames.Count > 0 && !QuitRequested) Frame(); }
		public static void Key(KeyCode key) { keys.Add(key); }
		/// <summary>The player going to the background (true) or coming back (false).</summary>
		public static void Pause(bool paused) {
			foreach (var mb in Engine.Live()) Engine.Send(mb, "OnApplicationPause", paused);
		}
		/// <summary>Presses the GUILayout.Button with this text on the next frame.</summary>
		public static void PressButton(string text) { GUILayout.pressed.Add(text); }
		/// <summary>The text the last frame's OnGUI showed in labels.</summary>
		public static string[] Labels { get { return GUI.labels.ToArray(); } }
		/// <summary>Types text into the GUILayout.TextField shown next.</summary>
		public static void TypeText(string text) { GUILayout.typed = text; }
		/// <summary>Ends the game: every object is disabled and destroyed, as at quit.</summary>
		public static void Shutdown() { Engine.Clear(); }

		/// <summary>The screen point of a world position through the main camera.</summary>
		public static Vector2 ScreenPointOf(GameObject go) {
			var c = go.collider;
			Vector3 p = c != null ? c.bounds.center : go.transform.position;
			foreach (var cam in Camera.allCameras) {
				Vector3 s = cam.WorldToScreenPoint(p);
				if (s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height && s.z > 0) return s;
			}
			return Camera.main.WorldToScreenPoint(p);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static void Reset() { time = deltaTime = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame(float dt) {
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly List<KeyCode> down = new List<KeyCode>();
		static Vector3 mouse;
		internal static void Reset() { current = new Touch[0]; down.Clear(); mouse = Vector3.zero; }
		internal static void BeginFrame(Touch[] touches, List<KeyCode> keys) {
			current = touches;
			down.Clear(); down.AddRange(keys);
			if (touches.Length > 0) mouse = touches[0].position;
		}
		public static Touch[] touches { get { return current; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) {
			return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 132;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static DeviceType deviceType = DeviceType.Handheld;
		public static string deviceModel = "Stand-in Device";
		public static int systemMemorySize = 1024;
		public static int graphicsMemorySize = 256;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
		/// <summary>The device's folder for the game's files; it always exists there.</summary>
		public static string persistentDataPath {
			get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }
		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() {
			if (!Host.QuitRequested) Host.Print("quit");
			Host.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Print("warning: " + message); }
		public static void LogError(object message) { Host.Print("error: " + message); }
	}
}
