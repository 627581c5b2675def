/*
 * Settings and device-dependent setup are checked through the player's log lines and PlayerPrefs.
 * Start registers each setting once as "device setting name value", and changes sent through
 * MelreDor.AndroidSettings.Change are read when the app resumes, or for delete_progress only after
 * the device alert agrees. Other tests follow the alpha fade of the parents and settings buttons,
 * the PhotoBooth pictures, the device level and quality chosen from model and memory, the texture
 * size limit and the meters. Values such as MelreDor.Native.Device fields, SystemInfo and prefs
 * are set before Start because Start reads them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void SettingsAreRegisteredOnceAndReadOnResume() {
		var player = new Player();
		player.Start();
		Assert.Contains("device setting music 1", player.Lines);
		Assert.Contains("device setting delete_progress 0", player.Lines);
		Assert.Contains("device setting MelreDorParents 1", player.Lines);
		Assert.Contains("device setting MelreDorPromo 1", player.Lines);
		// After two seconds the title music plays; turning music off then only takes effect once
		// the pause and resume below have run.
		Host.Run(2);
		var music = GameObject.Find("TitleScreen").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		MelreDor.AndroidSettings.Change("music", false);
		Host.Pause(true);
		Host.Pause(false);
		Assert.False(music.isPlaying);
		Host.LoadScene("Intro");
		// Loading another scene must not register the settings again, so exactly one music setting
		// line remains.
		Assert.Single(player.Lines, l => l.StartsWith("device setting music"));
	}

	[Fact]
	public void WithoutForParentsItsTogglesAreOff() {
		var player = new Player();
		// Set before Start, since the toggles below are expected to be 0 and the banner never
		// created.
		MelreDor.Native.Device.ForParentsAvailable = false;
		player.Start();
		Assert.DoesNotContain("device setting MelreDorParents 1", player.Lines);
		Assert.Equal(0, PlayerPrefs.GetInt(MelreDor.Parents.ParentsPrefsKey));
		Assert.Equal(0, PlayerPrefs.GetInt(MelreDor.Promo.PromoPrefsKey));
		Host.Run(1);
		Assert.Null(GameObject.Find("ForParents"));
		Assert.Null(SelnoNor.BannerController.Instance);
	}

	[Fact]
	public void DeletingProgressAsksFirst() {
		var player = new Player();
		player.Start();
		MelreDor.Native.Device.AlertAnswer = false;
		MelreDor.AndroidSettings.Change("delete_progress", true);
		// With AlertAnswer false the change is refused and the pref stays 0, which logs the "no"
		// confirm line checked at the end.
		Assert.Equal(0, PlayerPrefs.GetInt("delete_progress"));
		MelreDor.Native.Device.AlertAnswer = true;
		MelreDor.AndroidSettings.Change("delete_progress", true);
		Assert.Equal(1, PlayerPrefs.GetInt("delete_progress"));
		Assert.Contains("device confirm delete_progress no", player.Lines);
	}

	/// <summary>
	/// Reads the "_Alpha" float that the fades below drive from 0 to 1 and back.
	/// </summary>
	static float Alpha(Material material) { return material.GetFloat("_Alpha"); }

	[Fact]
	public void ParentsAndSettingsButtonsFadeWithTheTitleGui() {
		var player = new Player();
		PlayerPrefs.SetInt(MelreDor.Promo.PromoPrefsKey, 0);
		player.Start();
		Host.Run(2);
		var parents = GameObject.Find("ForParents").renderer.material;
		var settings = GameObject.Find("SettingsButton").renderer.material;
		// The buttons are still hidden at two seconds and fully shown by four, when the settings
		// tile is also shown.
		Assert.Equal(0f, Alpha(parents));
		Host.Run(2);
		Assert.Contains("device show settings tile", player.Lines);
		Assert.Equal(1f, Alpha(parents));
		Assert.Equal(1f, Alpha(settings));
		player.Tap("PlayButton");
		Host.Run(0.2f);
		// 0.2 s after Play the fade is midway, and by 0.5 s both buttons are at 0 and the tile is
		// hidden.
		Assert.InRange(Alpha(parents), 0.01f, 0.99f);
		Host.Run(0.3f);
		Assert.Equal(0f, Alpha(parents));
		Assert.Equal(0f, Alpha(settings));
		Assert.Contains("device hide settings tile", player.Lines);
	}

	[Fact]
	public void PhotoBoothChangesTheBlobAndSavesPictures() {
		new Player();
		Host.LoadScene("PhotoBooth");
		Host.Run(1);
		Host.TypeText("S");
		Host.Frame();
		Assert.Equal("S", BlobController.Instance.MainDescription.name);
		Assert.Contains("Number: 16", Host.Labels);
		Host.Key(KeyCode.A);
		Host.Run(0.2f);
		byte[] png = File.ReadAllBytes("HighResBlobPictures/S.png");
		// 0x89 is the first byte of the PNG signature, showing a PNG was written.
		Assert.Equal(0x89, png[0]);
		Host.PressButton("Take photos");
		Host.Run(9);
		Assert.True(File.Exists("HighResBlobPictures/Cl.png"));
		Assert.Contains("Number: 17", Host.Labels);
	}

	[Theory]
	[InlineData("samsung GT-I9300", 0, AndroidAA.Device_Performance.High, 7)]
	[InlineData("Amazon KFTT", 0, AndroidAA.Device_Performance.Medium, 0)]
	[InlineData("Other Phone", 300, AndroidAA.Device_Performance.Low, 7)]
	[InlineData("samsung GT-I9300", 0, AndroidAA.Device_Performance.Low, 7, 1)]
	public void DeviceLevelAndAntiAliasing(string model, int memory, AndroidAA.Device_Performance level, int quality, int forced = -1) {
		var player = new Player();
		// forced stays -1 unless a row gives it, so only the last row writes forcedDeviceLevel;
		// with it set to 1 the same model that gives High in the first row yields Low, with
		// quality 7 in both.
		if (forced >= 0) PlayerPrefs.SetInt("forcedDeviceLevel", forced);
		SystemInfo.deviceModel = model;
		SystemInfo.systemMemorySize = memory;
		SystemInfo.graphicsMemorySize = 50;
		player.Start();
		// Memory is restored after Start has read the row's value, so later tests see 1024.
		SystemInfo.systemMemorySize = 1024;
		Assert.Equal(level, AndroidAA.DeviceLevel);
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void SmallTexturesHideWhatNeedsLargeOnes() {
		var player = new Player();
		// With a 2048 limit no HighResPoster is made; the second Player, started without setting
		// the limit, does have one.
		AndroidJavaObject.MaxTextureSize = 2048;
		player.Start();
		Host.Frame();
		Assert.Null(GameObject.Find("HighResPoster"));
		player = new Player();
		player.Start();
		Host.Frame();
		Assert.NotNull(GameObject.Find("HighResPoster"));
	}

	[Fact]
	public void MetersShowTheFrameRateAndMemory() {
		new Player();
		Host.LoadScene("PhotoBooth");
		Application.targetFrameRate = 60;
		Host.Run(1.5f);
		// 1000 ms / 60 frames = 16.7 ms, so after 1.5 s at a 60 target the label shows both
		// figures.
		Assert.Contains("60.0 FPS 16.7 ms", Host.Labels);
		float fpsNeedle = Mathf.DeltaAngle(0, GameObject.Find("FPSMeter").transform.eulerAngles.z);
		// Both needles are checked as z angles mapped into -180..180 by DeltaAngle.
		Assert.InRange(fpsNeedle, 25f, 40f);
		float memoryNeedle = Mathf.DeltaAngle(0, GameObject.Find("MemoryMeter").transform.eulerAngles.z);
		Assert.InRange(memoryNeedle, 0.1f, 66f);
	}
}
