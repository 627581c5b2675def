using System;
using UnityEngine;

/// <summary>
/// One builder per scene: the GameObjects that the scene's scripts look up, with the game's own
/// components and the fields a scene file would set. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Registers every scene and the loader of blank placeholders.</summary>
	public static void Register() {
		Resources.Loader = Placeholder;
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("TitleScreen", TitleScreen);
	}

	/// <summary>Sounds are silent clips of a second, named by their path.</summary>
	static UnityEngine.Object Placeholder(string path, Type type) {
		if (path.StartsWith("Audio/")) return new AudioClip(path.Substring(path.LastIndexOf('/') + 1), 1f);
		return null;
	}

	public static GameObject Create(string name, Transform parent = null, Vector3 position = default(Vector3)) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static Animation Clips(GameObject go, params object[] nameLengthPairs) {
		var anim = go.AddComponent<Animation>();
		anim.playAutomatically = false;
		for (int i = 0; i < nameLengthPairs.Length; i += 2)
			anim.AddClip(new AnimationClip((string)nameLengthPairs[i], (float)nameLengthPairs[i + 1]), (string)nameLengthPairs[i]);
		return anim;
	}

	/// <summary>A perspective camera tagged MainCamera at z = -10, with SimplyTouch on it.</summary>
	static Camera MainCamera() {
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
		var music = title.AddComponent<AudioSource>();
		music.clip = (AudioClip)Resources.Load("Audio/music/titleMusic");
		music.playOnAwake = false;
		music.loop = true;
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
	}
}
