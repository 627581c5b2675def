using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: points persistentDataPath at a folder (GAME_DATA, else ./game-data), serves the
/// banner's server overrides from banner-dates.json in that folder on this machine, registers the
/// scene builders, loads Intro and runs frames. BANNER_TARGET (WebView, Video, Store) sets where
/// the banner leads. Input lines on standard input:
///   wait S | tap NAME | tap X Y | drag X1 Y1 X2 Y2 | key Escape | pause | resume
///   gate pass | gate fail | webview close | setting KEY 0|1 | screen W H
///   type TEXT (into the text field shown) | press TEXT (the button shown) | load SCENE
/// </summary>
public static class Program
{
	public static int Main(string[] args) {
		Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.GetFullPath("game-data");
		// The game's own files (the photo booth's pictures) go to its folder.
		Directory.CreateDirectory(Application.persistentDataPath);
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		using var server = new FileServer(Path.Combine(Application.persistentDataPath, "banner-dates.json"));
		Scenes.PointBannerServerAt(server.Address);
		Enum.TryParse(Environment.GetEnvironmentVariable("BANNER_TARGET") ?? "WebView", out Scenes.BannerTarget);
		Scenes.Register();
		Host.LoadScene("Intro");
		Host.Frame();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			string error = Command(line.Trim());
			if (error != null) Console.WriteLine("? " + error);
		}
		if (!Host.QuitRequested) Host.Run(1);
		Scenes.Quit();
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one input line; returns what was wrong with it, or null.</summary>
	public static string Command(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return null;
		var device = MelreDor.Native.Device;
		switch (w[0]) {
			case "wait":
				Host.Run(w.Length > 1 ? F(w[1]) : 1);
				return null;
			case "tap":
				if (w.Length == 3) Host.Tap(new Vector2(F(w[1]), F(w[2])));
				else {
					var go = GameObject.Find(w[1]);
					if (go == null) return "no object " + w[1];
					Host.Tap(Host.ScreenPointOf(go));
				}
				Host.FeedInput();
				return null;
			case "drag":
				Host.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), 15);
				Host.FeedInput();
				return null;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(w[1], out key)) return "no key " + w[1];
				Host.Key(key);
				Host.Frame();
				return null;
			case "pause":
				Host.Pause(true);
				return null;
			case "resume":
				Host.Pause(false);
				Host.Frame();
				return null;
			case "gate":
				device.AnswerGate(w[1] == "pass");
				Host.Frame();
				return null;
			case "webview":
				device.CloseWebView();
				Host.Frame();
				return null;
			case "setting":
				if (!MelreDor.AndroidSettings.Change(w[1], w[2] == "1")) return "no setting " + w[1];
				return null;
			case "type":
				Host.TypeText(line.Substring(5));
				Host.Frame();
				return null;
			case "press":
				Host.PressButton(line.Substring(6));
				Host.Frame();
				return null;
			case "load":
				Application.LoadLevel(w[1]);
				Host.Frame();
				return null;
			case "screen":
				Screen.width = (int)F(w[1]);
				Screen.height = (int)F(w[2]);
				return null;
		}
		return "unknown command " + w[0];
	}
}
