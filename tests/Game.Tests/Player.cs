using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine stand-in for each test, with what the game prints kept in Lines.</summary>
public class Player
{
	public readonly List<string> Lines = new List<string>();

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>Sets the game's static fields back to their first values, as in a new process.</summary>
	static void FreshStatics() {
		bool first = initialStatics == null;
		if (first) initialStatics = new Dictionary<FieldInfo, object>();
		foreach (var type in typeof(BlobController).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters) continue;
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.IsLiteral || f.IsInitOnly) continue;
				if (first) initialStatics[f] = f.GetValue(null);
				else f.SetValue(null, initialStatics[f]);
			}
		}
	}

	public Player(string dataPath = null) {
		Host.Reset();
		FreshStatics();
		Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Host.Output += Lines.Add;
		Directory.CreateDirectory(Application.persistentDataPath);
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		MelreDor.Native.Device.Reset();
		ParentalLock.visible = false;
		// No banner server listens here unless a test starts one.
		Scenes.PointBannerServerAt("127.0.0.1:9");
		Scenes.BannerTarget = SelnoNor.BannerTarget.WebView;
		Scenes.Register();
	}

	/// <summary>Starts the game as the example does: Intro, then its first frame.</summary>
	public void Start() {
		Host.LoadScene("Intro");
		Host.Frame();
	}

	public void Tap(string name) {
		Host.Tap(Host.ScreenPointOf(GameObject.Find(name)));
		Host.FeedInput();
	}

	/// <summary>The index of the first line that starts with text, or -1.</summary>
	public int Line(string text) {
		return Lines.FindIndex(l => l.StartsWith(text));
	}

	/// <summary>A camera tagged MainCamera at z = -10 looking along +z, with SimplyTouch on it.</summary>
	public static Camera MainCamera() {
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0, 0, -10);
		var camera = go.AddComponent<Camera>();
		go.AddComponent<SimplyTouch>().MainCamera = camera;
		return camera;
	}

	public static GameObject Marker(string scene) {
		return new GameObject(scene + " marker");
	}
}
