/*
 * Start-up and title screen behaviour is checked through the player's log lines and the loaded
 * level name. Start picks an intro movie by screen size and loads TitleScreen; the first Play tap
 * shows the grow tool and a second hides it and plays a sound before the Lab loads. Escape quits
 * only while ParentalLock is not visible, music enabled at resume plays at near full volume, and
 * SimplyTouch serves touch delegates by priority.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Theory]
	[InlineData(1024, 768, "IntroMovie_low.mp4")]
	[InlineData(600, 960, "IntroMovie_mid.mp4")]
	[InlineData(854, 1280, "IntroMovie.mp4")]
	public void StartPlaysTheMovieForTheScreenAndLoadsTitle(int width, int height, string movie) {
		var player = new Player();
		// The size is set before Start chooses the movie and restored after it: 1024x768 gives the
		// low movie, 600x960 the mid one and 854x1280 the full one.
		Screen.width = width;
		Screen.height = height;
		player.Start();
		Screen.width = 1024;
		Screen.height = 768;
		Assert.Contains("device application start", player.Lines);
		Assert.Contains("device play movie " + movie, player.Lines);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void PlayAfterTheIntroLeadsToTheLab() {
		var player = new Player();
		Host.RegisterScene("Lab", () => Player.Marker("Lab"));
		PlayerPrefs.SetInt(MelreDor.Promo.PromoPrefsKey, 0);
		player.Start();
		Host.Run(2);
		Assert.Contains("sound titleMusic", player.Lines);
		Assert.DoesNotContain("device show grow tool", player.Lines);
		player.Tap("PlayButton");
		Host.Run(1.5f);
		Assert.Contains("device show grow tool", player.Lines);
		// Line gives -1 here, so after the first tap no "sound play" line exists yet.
		Assert.Equal(-1, player.Line("sound play"));
		player.Tap("PlayButton");
		Host.Run(3);
		// Comparing line indices checks the grow tool is hidden before the play sound.
		Assert.True(player.Line("device hide grow tool") < player.Line("sound play"));
		Assert.Equal("Lab", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeQuitsOnlyWithoutTheParentalLock() {
		var player = new Player();
		player.Start();
		Host.Run(4);
		ParentalLock.visible = true;
		Host.Key(KeyCode.Escape);
		Host.Run(3);
		Assert.False(Host.QuitRequested);
		ParentalLock.visible = false;
		Host.Key(KeyCode.Escape);
		Host.Run(3);
		Assert.True(Host.QuitRequested);
		// Besides quitting, Escape must not have led to a scene holding a "Lab marker" object.
		Assert.Null(GameObject.Find("Lab marker"));
	}

	[Fact]
	public void MusicTurnedOnAtResumeKeepsItsVolume() {
		var player = new Player();
		// Music off at Start means no title music; turning it on and resuming must then start it
		// at above 0.9 volume.
		PlayerPrefs.SetInt("music", 0);
		player.Start();
		Host.Run(1);
		Assert.DoesNotContain("sound titleMusic", player.Lines);
		PlayerPrefs.SetInt("music", 1);
		Host.Pause(true);
		Host.Pause(false);
		Host.Run(3);
		var music = GameObject.Find("TitleScreen").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.True(music.volume > 0.9f);
	}

	[Fact]
	public void HighestPriorityIsServedFirst() {
		new Player();
		SimplyTouch touch = null;
		Host.Build(() => touch = Player.MainCamera().GetComponent<SimplyTouch>());
		var order = new List<string>();
		// Delegates are added lowest first, so the expected reverse order shows they run by
		// priority, not by order of adding.
		touch.AddPriorityTouchDelegate(t => order.Add("lowest"), TouchPriority.Lowest);
		touch.AddPriorityTouchDelegate(t => order.Add("blob"), TouchPriority.Blob);
		touch.AddPriorityTouchDelegate(t => order.Add("highest"), TouchPriority.Highest);
		Host.Run(0.2f);
		Host.Tap(new Vector2(10, 10));
		Host.Frame();
		Assert.Equal(new[] { "highest", "blob", "lowest" }, order.GetRange(0, 3));
	}
}
