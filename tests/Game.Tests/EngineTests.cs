/*
 * Checks ScreenFade, SceneSwitch and STColliderButton against the host. Each test builds a camera
 * with Player.MainCamera inside Host.Build, and registers destination scenes that only create a
 * marker object. Loads are observed through Application.loadedLevelName, the "scene" lines printed
 * and Host.QuitRequested.
 */
using UnityEngine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void ScreenFadeLoadsTheLevelOnceCovered() {
		var player = new Player();
		Host.RegisterScene("Lab", () => Player.Marker("Lab"));
		Host.RegisterScene("Other", () => Player.Marker("Other"));
		ScreenFade fade = null;
		Host.Build(() => fade = Player.MainCamera().gameObject.AddComponent<ScreenFade>());
		fade.StartFadeOut("Lab", Color.black);
		Host.Frame();
		// A second fade-out started while the first runs must be ignored. Only Lab loads, no
		// "scene Other" line appears, and nothing loads until the screen is covered.
		fade.StartFadeOut("Other", Color.white);
		Assert.Null(Application.loadedLevelName);
		Host.Run(3);
		Assert.Equal("Lab", Application.loadedLevelName);
		Assert.Contains("scene Lab", player.Lines);
		Assert.DoesNotContain("scene Other", player.Lines);
	}

	[Fact]
	public void ScreenFadeToQuitQuits() {
		var player = new Player();
		ScreenFade fade = null;
		Host.Build(() => fade = Player.MainCamera().gameObject.AddComponent<ScreenFade>());
		// The name "Quit" makes the fade request a quit instead of a level load, so
		// loadedLevelName stays null.
		fade.StartFadeOut("Quit", Color.black);
		Host.Run(3);
		Assert.True(Host.QuitRequested);
		Assert.Null(Application.loadedLevelName);
	}

	[Fact]
	public void SceneSwitchMovesTheCameraAndLoads() {
		new Player();
		Host.RegisterScene("Burner", () => Player.Marker("Burner"));
		SceneSwitch.SkipNextFadeIn = true;
		SceneSwitch sw = null;
		Host.Build(() => sw = Player.MainCamera().gameObject.AddComponent<SceneSwitch>());
		sw.StartFaidOut("Burner", Vector3.zero);
		Host.Run(0.5f);
		// Player.MainCamera starts the camera at z = -10, so z below -10 means the switch has
		// pulled the camera back during the fade-out.
		Assert.True(sw.transform.position.z < -10);
		Host.Run(3);
		Assert.Equal("Burner", Application.loadedLevelName);
	}

	[Fact]
	public void SceneSwitchForcedToCongratulations() {
		new Player();
		Host.RegisterScene("Burner", () => Player.Marker("Burner"));
		Host.RegisterScene("Congratulations", () => Player.Marker("Congratulations"));
		SceneSwitch.SkipNextFadeIn = true;
		SceneSwitch sw = null;
		Host.Build(() => sw = Player.MainCamera().gameObject.AddComponent<SceneSwitch>());
		// With ForceCongratulations set, a request for Burner ends in the Congratulations scene
		// instead.
		sw.ForceCongratulations = true;
		sw.StartFaidOut("Burner", Vector3.zero);
		Host.Run(3);
		Assert.Equal("Congratulations", Application.loadedLevelName);
	}

	[Fact]
	public void TouchReachesColliderButton() {
		new Player();
		STColliderButton button = null;
		Host.Build(() => {
			Player.MainCamera();
			button = new GameObject("Button").AddComponent<STColliderButton>();
		});
		int released = 0, cancelled = 0;
		button.OnSTColliderButtonRelease += b => released++;
		button.OnSTColliderButtonCancel += b => cancelled++;
		Host.Run(0.2f);
		// A tap on the button gives one release. A tap at (10, 10), off the button, gives none. A
		// drag that starts on the button and ends at (10, 10) gives a cancel and no release.
		Host.Tap(Host.ScreenPointOf(button.gameObject));
		Host.FeedInput();
		Host.Frame();
		Assert.Equal(1, released);
		Host.Tap(new Vector2(10, 10));
		Host.FeedInput();
		Assert.Equal(1, released);
		Host.Drag(Host.ScreenPointOf(button.gameObject), new Vector2(10, 10), 3);
		Host.FeedInput();
		Host.Frame();
		Assert.Equal(1, released);
		Assert.Equal(1, cancelled);
	}
}
