/*
 * Each test loads a scene through Host, runs it for simulated seconds and reads the player's log
 * lines, failing on any line that starts with "error". The theory starts a player returning with
 * an element, runs one second, then loads the scene and runs four more. Other tests build scenes
 * with RegisterScene callbacks to check that a second AudioManager leaves the first in charge, how
 * a back button handles Escape and a long press, and that a Console device type with touch fails
 * nothing.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	/// <summary>Every scene, with all it holds, runs a while without a script failing.</summary>
	[Theory]
	[InlineData("TitleScreen")]
	[InlineData("Lab")]
	[InlineData("Lab", "S")]
	[InlineData("Lab", "Na")]
	[InlineData("Lab", "U")]
	[InlineData("Lab", "Si")]
	[InlineData("Lab", "Cl")]
	[InlineData("Burner")]
	[InlineData("Freezer")]
	[InlineData("Spinner")]
	[InlineData("Oscillator")]
	[InlineData("Mixer")]
	[InlineData("Congratulations")]
	[InlineData("PeriodicTable")]
	[InlineData("PhotoBooth")]
	[InlineData("BannerTest")]
	public void SceneRunsWithoutErrors(string scene, string element = "P") {
		// Rows that give only a scene use the default element "P"; only the Lab rows vary it.
		var player = LabTests.Returning(element, 15);
		player.Start();
		Host.Run(1);
		Host.LoadScene(scene);
		Host.Run(4);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("error"));
	}

	[Fact]
	public void ASecondAudioManagerLeavesTheFirstInCharge() {
		new Player();
		Host.RegisterScene("Sound", () => new GameObject("AudioManager").AddComponent<AudioManager>());
		Host.RegisterScene("Quiet", () => Player.Marker("Quiet"));
		Host.LoadScene("Sound");
		var first = Object.FindObjectOfType<AudioManager>();
		// Loading Sound again builds a second AudioManager, and the assertion needs the first one
		// found to survive this and the switch to Quiet and still play the click.
		Host.LoadScene("Sound");
		Host.LoadScene("Quiet");
		AudioManager.Play("click");
		Assert.Contains(first.GetComponents<AudioSource>(), s => s.isPlaying);
	}

	/// <summary>A back button in a scene without a blob: shut during its intro it ignores Escape,
	/// opened again it goes back, and after a long press it stands straight again.</summary>
	[Fact]
	public void BackButtonWithoutABlob() {
		var player = new Player();
		BackButton back = null;
		// The out parameter is only filled when the scene loads, so back stays null until
		// LoadScene and the frame after it.
		Host.RegisterScene("Back", () => Scenes.BlobCamera(out back));
		Host.LoadScene("Back");
		Host.Frame();
		int pressed = 0;
		back.OnBackButton += () => pressed++;
		back.SetActive(false);
		Host.Run(1);
		Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0, pressed);
		back.SetActive(true);
		Host.Run(1);
		Vector2 at = Host.ScreenPointOf(back.gameObject);
		// Dragging from a point to itself holds the touch on the button, which gives the long
		// press.
		Host.Drag(at, at, 30);
		Host.FeedInput();
		Host.Run(4);
		Assert.Equal(1, pressed);
		// DeltaAngle maps 359.5 to -0.5, so an angle just under 360 still counts as straight.
		Assert.InRange(Mathf.DeltaAngle(0, back.transform.localEulerAngles.y), -1f, 1f);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("error"));
	}

	[Fact]
	public void TouchWithoutAProxyForTheDeviceFailsNothing() {
		var player = new Player();
		SystemInfo.deviceType = DeviceType.Console;
		Host.Build(() => Player.MainCamera());
		Host.Run(0.5f);
		// Handheld is set back after the run so the Console type does not carry over to other
		// tests that read SystemInfo.
		SystemInfo.deviceType = DeviceType.Handheld;
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("error"));
	}
}
