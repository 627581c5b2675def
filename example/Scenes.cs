using System;
using UnityEngine;

/// <summary>
/// One builder per scene: the GameObjects that the scene's scripts look up, with the game's own
/// components and the fields a scene file would set. Art and sound are blank placeholders.
/// </summary>
public static partial class Scenes
{
	/// <summary>Registers every scene and the loader of blank placeholders.</summary>
	public static void Register() {
		Resources.Loader = Placeholder;
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("TitleScreen", TitleScreen);
		Host.RegisterScene("Lab", Lab);
		Host.RegisterScene("Burner", Burner);
		Host.RegisterScene("Freezer", Freezer);
		Host.RegisterScene("Spinner", Spinner);
		Host.RegisterScene("Oscillator", Oscillator);
		Host.RegisterScene("Mixer", Mixer);
		Host.RegisterScene("Congratulations", Congratulations);
		Host.RegisterScene("PeriodicTable", PeriodicTable);
		BlobPrefabs();
		// The save state lives in one tracker for the whole run.
		if (EvolutionTracker.Instance == null) ScriptableObject.CreateInstance<EvolutionTracker>();
	}

	/// <summary>Ends the game as quitting does: every object is destroyed, and the save with it.</summary>
	public static void Quit() {
		Host.Shutdown();
		if (EvolutionTracker.Instance != null) UnityEngine.Object.DestroyImmediate(EvolutionTracker.Instance);
	}

	/// <summary>Sounds are silent clips of a second and meshes a unit square, named by their path.</summary>
	static UnityEngine.Object Placeholder(string path, Type type) {
		string name = path.Substring(path.LastIndexOf('/') + 1);
		if (path.StartsWith("Audio/")) return new AudioClip(name, 1f);
		if (path.StartsWith("Meshes/")) {
			var mesh = new Mesh { name = name };
			mesh.vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) };
			mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
			mesh.RecalculateBounds();
			return mesh;
		}
		return null;
	}

	static Material Blank() { return new Material((Shader)null); }
	static AudioClip Sound(string path) { return (AudioClip)Resources.Load("Audio/" + path); }

	/// <summary>An AudioSource that waits to be played, as the scenes' sources do.</summary>
	static AudioSource Source(GameObject go, string clip, bool loop = false) {
		var source = go.AddComponent<AudioSource>();
		source.clip = Sound(clip);
		source.playOnAwake = false;
		source.loop = loop;
		return source;
	}

	static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : Component {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go.AddComponent<T>();
	}

	public static GameObject Create(string name, Transform parent = null, Vector3 position = default(Vector3)) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	public static Animation Clips(GameObject go, params object[] nameLengthPairs) {
		var anim = go.AddComponent<Animation>();
		anim.playAutomatically = false;
		for (int i = 0; i < nameLengthPairs.Length; i += 2)
			anim.AddClip(new AnimationClip((string)nameLengthPairs[i], (float)nameLengthPairs[i + 1]), (string)nameLengthPairs[i]);
		return anim;
	}

	/// <summary>A perspective camera tagged MainCamera at z = -10, with SimplyTouch on it.</summary>
	public static Camera MainCamera() {
		var go = Create("Main Camera", null, new Vector3(0, 0, -10));
		go.tag = "MainCamera";
		var camera = go.AddComponent<Camera>();
		go.AddComponent<SimplyTouch>().MainCamera = camera;
		return camera;
	}

	static void Intro() {
		Create("Intro").AddComponent<IntroController>();
	}

	static void TitleScreen() {
		var camera = MainCamera();
		camera.gameObject.AddComponent<ScreenFade>();
		Clips(camera.gameObject, "StartCamIntro", 2.5f, "StartCamLoop", 4f);
		camera.gameObject.AddComponent<TitleCamera>();

		var title = Create("TitleScreen");
		Source(title, "music/titleMusic", true);
		var controller = title.AddComponent<TitleScreenController>();

		var play = Create("PlayButton", null, new Vector3(0, -2, 0));
		play.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
		play.AddComponent<MeshRenderer>().enabled = false;
		controller.PlayButtonBtn = play.AddComponent<STColliderButton>();
		play.AddComponent<PlayButton>();

		for (int e = 0; e < 2; e++) {
			var face = Create("Eyes" + e, null, new Vector3(e * 3 - 1.5f, 1.5f, 0));
			var eyes = face.AddComponent<GalleRex.TitleEyeController>();
			eyes.targetCamera = camera;
			eyes.eyes = new[] { Create("Eye", face.transform).transform };
			eyes.lowerLids = new[] { Create("LowerLid", face.transform).transform };
			eyes.upperLids = new[] { Create("UpperLid", face.transform).transform };
			eyes.startFollowTouchSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);
		}

		var logo = Create("Logo", null, new Vector3(0, 3, 0));
		logo.AddComponent<Logo>().animation = Clips(logo, "LogoIntro", 1.5f, "LogoBump", 0.5f);

		CrossPromoBanner();
	}
}
