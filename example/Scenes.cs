/*
 * Builds each scene in code instead of from a scene file. Register hands Host one builder per
 * scene name and installs Placeholder as the resource loader, so loads of Audio/ and Meshes/ paths
 * yield a blank clip or a unit-square mesh. Each builder makes named GameObjects with Create, adds
 * the game's components in an order where anything a field points at already exists, and fills in
 * the fields a scene file would set. The partial class continues in Tools.cs, which holds Shown
 * and the tool scenes. Quit shuts the host down and then destroys the tracker that Register made.
 */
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
		// The loader goes in first, before BlobPrefabs or any builder asks for a resource.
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
		Host.RegisterScene("PhotoBooth", PhotoBooth);
		Host.RegisterScene("BannerTest", BannerTest);
		BlobPrefabs();
		// The save state lives in one tracker for the whole run.
		if (EvolutionTracker.Instance == null) ScriptableObject.CreateInstance<EvolutionTracker>();
	}

	/// <summary>Ends the game as quitting does: every object is destroyed, and the save with it.</summary>
	public static void Quit() {
		Host.Shutdown();
		// This is Unity's null test, so a tracker that is already destroyed is skipped. Afterwards
		// Instance compares equal to null, and a later Register creates a fresh tracker.
		if (EvolutionTracker.Instance != null) UnityEngine.Object.DestroyImmediate(EvolutionTracker.Instance);
	}

	/// <summary>Sounds are silent clips of a second and meshes a unit square, named by their path.</summary>
	static UnityEngine.Object Placeholder(string path, Type type) {
		// The name is the part after the last slash, or the whole path when there is none, since
		// LastIndexOf then gives -1. For example, Audio/music/titleMusic gives titleMusic.
		string name = path.Substring(path.LastIndexOf('/') + 1);
		if (path.StartsWith("Audio/")) return new AudioClip(name, 1f);
		if (path.StartsWith("Meshes/")) {
			var mesh = new Mesh { name = name };
			// The corners run counter-clockwise from the bottom left, and triangles 0,2,1 and
			// 0,3,2 split the square along the diagonal from corner 0 to corner 2.
			mesh.vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) };
			mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
			mesh.RecalculateBounds();
			return mesh;
		}
		// Any other path, such as Elements/ or DeviceLockFilters/, gets null from this loader.
		return null;
	}

	/// <summary>The photo booth, a scene of its own for taking the elements' pictures, with the
	/// frame-rate and memory meters.</summary>
	static void PhotoBooth() {
		// The camera is made first because both meters below are parented to it.
		var camera = MainCamera();
		Room(Vector3.zero);
		Create("PoseRandomizer").AddComponent<PoseRandomizer>().unwantedAnimations = new string[0];
		var booth = Create("PhotoBooth").AddComponent<PhotoBooth>();
		booth.ObjectsToRemove = new System.Collections.Generic.List<GameObject>();
		booth.atlases = new System.Collections.Generic.List<Atlas>();
		booth.HighResPicture = Create("HighResPicture").AddComponent<HigResPicture>();
		booth.HighResPicture.Size = 128;
		booth.FrameCapture = Create("FrameCapture").AddComponent<FrameCapture>();
		// The capture camera stands at z = -12, two units behind the main camera at z = -10.
		booth.FrameCapture.Camera = Create("CaptureCamera", null, new Vector3(0, 0, -12)).AddComponent<Camera>();
		booth.ElementDescriptionsParent = Create("Elements").transform;
		// Each of the seven symbols needs a BlobDescription loadable at Elements/ plus the symbol,
		// because the cast result is used at once for AtomicNumber.
		foreach (var name in new[] { "H", "He", "Na", "Si", "P", "S", "Cl" }) {
			var element = Create(name, booth.ElementDescriptionsParent).AddComponent<ElementDescription>();
			element.symbol = name;
			element.atomicNumber = ((BlobDescription)Resources.Load("Elements/" + name)).AtomicNumber;
		}
		Create("FPSCounter").AddComponent<FPSCounter>();
		// Both meters are children of the camera at local z = 10, which puts them on the z = 0
		// plane, at the lower left and lower right. They follow the camera if it moves.
		Create("FPSMeter", camera.transform, new Vector3(-6, -4, 10)).AddComponent<FPSMeter>();
		Create("MemoryMeter", camera.transform, new Vector3(6, -4, 10)).AddComponent<MemoryMeter>();
	}

	static Material Blank() { return new Material((Shader)null); }
	static AudioClip Sound(string path) { return (AudioClip)Resources.Load("Audio/" + path); }

	/// <summary>An AudioSource that waits to be played, as the scenes' sources do.</summary>
	static AudioSource Source(GameObject go, string clip, bool loop = false) {
		// The clip path is taken under Audio/, so music/titleMusic loads Audio/music/titleMusic.
		var source = go.AddComponent<AudioSource>();
		source.clip = Sound(clip);
		source.playOnAwake = false;
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// The BoxCollider is added before T because AddComponent runs T's Awake at once, and the
	/// collider is then already there. The trigger argument only sets isTrigger.
	/// </summary>
	static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : Component {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The parent is set before the position, so position is local to the parent, or world space
	/// when parent is null. The default position is the origin.
	/// </summary>
	public static GameObject Create(string name, Transform parent = null, Vector3 position = default(Vector3)) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Names and lengths alternate, and each length must be a boxed float. Clips(go, "A", 2.5f,
	/// "B", 4f) adds two clips named A and B. An int length such as 4 fails the (float) cast, and
	/// an odd count reads past the end of the array.
	/// </summary>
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
		var intro = Create("Intro");
		intro.AddComponent<AndroidAA>();
		// This loads the same HighRes filter that the title screen's poster uses.
		intro.AddComponent<ApplicationConfig>().MSAAFilter = (DeviceLockFilter)Resources.Load("DeviceLockFilters/HighRes");
		intro.AddComponent<IntroController>();
	}

	static void TitleScreen() {
		var camera = MainCamera();
		camera.gameObject.AddComponent<ScreenFade>();
		// ScreenFade and both clips are already on the camera when TitleCamera is added and its
		// Awake runs.
		Clips(camera.gameObject, "StartCamIntro", 2.5f, "StartCamLoop", 4f);
		camera.gameObject.AddComponent<TitleCamera>();

		var title = Create("TitleScreen");
		Source(title, "music/titleMusic", true);
		var controller = title.AddComponent<TitleScreenController>();

		var play = Create("PlayButton", null, new Vector3(0, 0, 0));
		play.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
		// The renderer exists but is switched off, so the button has a collider to touch and draws
		// nothing.
		play.AddComponent<MeshRenderer>().enabled = false;
		controller.PlayButtonBtn = play.AddComponent<STColliderButton>();
		play.AddComponent<PlayButton>();

		// There are two eye sets, at x = -4 for e = 0 and x = 4 for e = 1. Each has one eye, one
		// lower lid and one upper lid as children.
		for (int e = 0; e < 2; e++) {
			var face = Create("Eyes" + e, null, new Vector3(e * 8 - 4, 1.5f, 0));
			var eyes = face.AddComponent<GalleRex.TitleEyeController>();
			eyes.targetCamera = camera;
			eyes.eyes = new[] { Create("Eye", face.transform).transform };
			eyes.lowerLids = new[] { Create("LowerLid", face.transform).transform };
			eyes.upperLids = new[] { Create("UpperLid", face.transform).transform };
			eyes.startFollowTouchSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);
		}

		var logo = Create("Logo", null, new Vector3(0, 3, 0));
		// Three letters sit at x = -2, 0 and 2 under the logo, which is itself at y = 3.
		for (int i = 0; i < 3; i++) {
			var letter = Create("LogoLetter" + i, logo.transform, new Vector3(i * 2 - 2, 0, 0));
			var letterAnimation = Clips(letter, "letterDown", 0.2f, "letterUp", 0.3f, "letterOut", 0.3f, "letterIdle", 2f);
			var interactive = letter.AddComponent<LogoInteractiveObject>();
			interactive.collider = letter.AddComponent<BoxCollider>();
			// The clips are fetched back by name from the Animation that Clips filled, so these
			// names must match the ones passed to Clips.
			interactive.onTouchDownClip = letterAnimation.GetClip("letterDown");
			interactive.onTouchUpClip = letterAnimation.GetClip("letterUp");
			interactive.onTouchOutClip = letterAnimation.GetClip("letterOut");
			interactive.idleClip = letterAnimation.GetClip("letterIdle");
		}
		// The logo's own Animation is separate from the letters' and holds LogoIntro and LogoBump.
		logo.AddComponent<Logo>().animation = Clips(logo, "LogoIntro", 1.5f, "LogoBump", 0.5f);

		Create("GUI").AddComponent<GUIController>();
		var forParents = Create("ForParents", null, new Vector3(-6, -4, 0));
		forParents.AddComponent<BoxCollider>();
		// Shown is defined in Tools.cs; it adds a renderer with the blank material.
		Shown(forParents);
		forParents.AddComponent<ForParents>();
		var settings = Create("SettingsButton", null, new Vector3(6, -4, 0));
		settings.AddComponent<BoxCollider>();
		Shown(settings);
		settings.AddComponent<TSSettingsButton>();
		// Drawn with large textures: shown only on devices whose textures reach the filter's size.
		var poster = Create("HighResPoster", null, new Vector3(0, 5, 2));
		Shown(poster);
		poster.AddComponent<DeviceLock>().LockFilter = (DeviceLockFilter)Resources.Load("DeviceLockFilters/HighRes");

		CrossPromoBanner();
	}
}
