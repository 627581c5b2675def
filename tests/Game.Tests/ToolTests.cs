/*
 * Each tool scene is driven by drags and taps at screen points made from world coordinates, then
 * the blob's status and element are checked. Screen converts world points through the main camera,
 * Status reads the blob's status data, and Nozzle finds the Freezer nozzle on screen. Tests cover
 * the Burner, Freezer, Spinner, Oscillator, Mixer and the Congratulations scene that follows an
 * evolution, each starting from a returning player made by the lab helper.
 */
using UnityEngine;
using Xunit;

public class ToolTests
{
	/// <summary>
	/// The Vector3 to Vector2 conversion drops the screen depth.
	/// </summary>
	static Vector2 Screen(float x, float y, float z = 0) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, z)); }
	static BlobStatusData Status() { return BlobController.Instance.StatusData; }

	/// <summary>The Freezer's nozzle at its screen point, which the camera must show.</summary>
	static Vector2 Nozzle() {
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find("FrezzNozzle").collider.bounds.center);
		Assert.InRange(p.x, 0, UnityEngine.Screen.width);
		Assert.InRange(p.y, 0, UnityEngine.Screen.height);
		// z > 0 means the nozzle lies in front of the camera, not behind it.
		Assert.True(p.z > 0);
		return p;
	}

	[Fact]
	public void BurnerHeatsTheBlobUntilItEvolves() {
		var player = LabTests.Returning("P");
		Host.LoadScene("Burner");
		Host.Run(1);
		// Dragging along y = -3.5 from x 0 to 5 moves the slider to full, so Percent must be 1 to
		// two decimals.
		Host.Drag(Screen(0, -3.5f, -1), Screen(5, -3.5f, -1), 10);
		Host.FeedInput();
		Assert.Equal(1f, BurnSlider.Instance.Percent, 2);
		Host.Run(3);
		Assert.True(BurnFlame.Instance.Heat > 0.5f);
		Assert.True(Status().Hotness > 20);
		// Eight more seconds of heat turn P into S, after which Back leads to Congratulations.
		Host.Run(8);
		Assert.Equal("S", BlobController.Instance.MainDescription.name);
		Assert.Contains("sound elementEvolves", player.Lines);
		player.Tap("BackButton");
		Host.Run(3);
		Assert.Equal("Congratulations", Application.loadedLevelName);
	}

	[Fact]
	public void FreezerFreezesTheBlobIntoIce() {
		var player = LabTests.Returning("P");
		Host.LoadScene("Freezer");
		Host.Run(1);
		Vector2 nozzle = Nozzle();
		// The drag goes 10 pixels down from the nozzle and back over a count of 300, enough to
		// freeze P into an ice block.
		Host.Drag(new[] { nozzle, nozzle + new Vector2(0, -10), nozzle }, 300);
		Host.FeedInput();
		Assert.True(Status().Frozzen);
		Assert.NotNull(BlobIceBlock.Instance);
		Assert.Contains("sound elementFreezes", player.Lines);
		player.Tap("BackButton");
		Host.Run(3);
		Assert.Equal("Lab", Application.loadedLevelName);
	}

	[Fact]
	public void FreezerColdEvolvesAnElementWithAColdEvolution() {
		LabTests.Returning("H");
		Host.LoadScene("Freezer");
		Host.Run(1);
		Vector2 nozzle = Nozzle();
		// H gets the same drag over a count of 120 and turns into He without freezing.
		Host.Drag(new[] { nozzle, nozzle + new Vector2(0, -10), nozzle }, 120);
		Host.FeedInput();
		Assert.False(Status().Frozzen);
		Assert.Equal("He", BlobController.Instance.MainDescription.name);
	}

	[Fact]
	public void SpinnerSpinsUpMotionSplatsAndEvolves() {
		var player = LabTests.Returning("P");
		Host.LoadScene("Spinner");
		Host.Run(1);
		var circle = new Vector2[33];
		for (int i = 0; i < circle.Length; i++)
			circle[i] = Screen(3 * Mathf.Cos(i * Mathf.PI / 4), 3 * Mathf.Sin(i * Mathf.PI / 4), 1);
		Host.Drag(circle, 2);
		Host.FeedInput();
		Assert.True(SpinWheel.Instance.Percent > 0.5f);
		Assert.True(Status().Motion > 10);
		// Up to four more spins are given, stopping as soon as the blob is no longer P.
		for (int i = 0; i < 4 && BlobController.Instance.MainDescription.name == "P"; i++) {
			Host.Drag(circle, 2);
			Host.FeedInput();
		}
		Assert.NotNull(Object.FindObjectOfType<SpinnerSplat>());
		Assert.Equal("Cl", BlobController.Instance.MainDescription.name);
	}

	[Fact]
	public void OscillatorVoltageInItsBandEvolves() {
		var player = LabTests.Returning("P");
		Host.LoadScene("Oscillator");
		Host.Run(1);
		// Dragging from x = -2 to 0 sets the voltage to 0.5, which the status mirrors and which
		// evolves P into Si within three seconds.
		Host.Drag(Screen(-2, -3.5f, -1), Screen(0, -3.5f, -1), 10);
		Host.FeedInput();
		Assert.Equal(0.5f, OscillatorController.Instance.Voltage, 2);
		Assert.Equal(0.5f, Status().Voltage, 2);
		Host.Run(3);
		Assert.Equal("Si", BlobController.Instance.MainDescription.name);
		player.Tap("OscillatorMic");
		Host.Run(1);
		Assert.False(OscillatorController.Instance.SliderActive);
		// Tapping the mic turns the slider off and the voltage falls below 0.5.
		Assert.True(OscillatorController.Instance.Voltage < 0.5f);
	}

	[Theory]
	[InlineData("P", "Na", false)]
	[InlineData("S", "S", true)]
	public void MixerShakesTheBlobIntoItsMixingEvolution(string element, string after, bool exploded) {
		var player = LabTests.Returning(element);
		Host.LoadScene("Mixer");
		Host.Run(1);
		// Seven taps at the same point shake the blob: P becomes Na without exploding, while S
		// stays S and explodes.
		for (int i = 0; i < 7; i++) {
			Host.Tap(Screen(1.8f, -3.8f, 1));
			Host.FeedInput();
		}
		Host.Run(2);
		Assert.Equal(after, BlobController.Instance.MainDescription.name);
		Assert.Equal(exploded, Status().Exploded);
	}

	[Fact]
	public void CongratulationsCheersNamesRecordsAndPullsTheChart() {
		var player = LabTests.Returning("S");
		Host.RegisterScene("PeriodicTable", () => Player.Marker("PeriodicTable"));
		Host.LoadScene("Congratulations");
		Host.Run(0.5f);
		Assert.Contains("sound fanfare", player.Lines);
		Assert.True(EvolutionTracker.Instance.ElementHasBeenEvolved(16));
		// By 1.7 s the element sound has played but not curtainDown, which comes by 4.2 s before
		// the table loads.
		Host.Run(1.2f);
		Assert.Contains("sound S", player.Lines);
		Assert.DoesNotContain("sound curtainDown", player.Lines);
		Host.Run(2.5f);
		Assert.Contains("sound curtainDown", player.Lines);
		Host.Run(3);
		Assert.Equal("PeriodicTable", Application.loadedLevelName);
	}
}
