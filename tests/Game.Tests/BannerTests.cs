/*
 * Drives the title screen through Player and Host, then checks the banner controller's state, its
 * master volume target and the lines the game printed. Title picks the banner's target before
 * starting the game. Served writes override JSON into the data folder, serves it with FileServer
 * and starts a Player that reads it. The tests share static state: BannerController.Instance,
 * MelreDor.Native.Device, PlayerPrefs and Scenes. Each new Player resets that state, so every test
 * begins with a fresh Player.
 */
using System.IO;
using SelnoNor;
using UnityEngine;
using Xunit;

public class BannerTests
{
	/// <summary>
	/// These are line prefixes. Tests match them with StartsWith, or append the expected parameters
	/// for an exact Contains.
	/// </summary>
	const string Impression = "device track LocalNotifications - Banner Screen - Impression";
	const string Open = "device track LocalNotifications - Banner Screen - Open";
	const string OutwardLink = "device track LocalNotifications - Banner Screen - Outward Link";

	/// <summary>
	/// The target is set after new Player() because the Player constructor sets Scenes.BannerTarget
	/// back to WebView. It must also come before Start so the banner is built for it.
	/// </summary>
	static Player Title(BannerTarget target = BannerTarget.WebView) {
		var player = new Player();
		Scenes.BannerTarget = target;
		player.Start();
		Host.Run(1.5f);
		return player;
	}

	/// <summary>
	/// Goes through BannerController.Instance, so calling it when no banner exists throws a
	/// NullReferenceException instead of returning a state.
	/// </summary>
	static BannerController.BannerState State() { return BannerController.Instance.GetCurrentState(); }

	[Fact]
	public void MinimisedBannerAppearsWithItsImpression() {
		var player = Title();
		Assert.Equal(BannerController.BannerState.ShowingMinimisedBanner, State());
		Assert.Contains(Impression + " {campaign_name=Plants, campaign_assets=image}", player.Lines);
		// Contains on a list needs an exact line. So this line, with its suffix " sans promo", is
		// a different line from the plain "device show grow tool" expected when no banner shows.
		Assert.Contains("device show grow tool sans promo", player.Lines);
	}

	/// <summary>
	/// Covers the two cases that must give no banner: cross promotion switched off, or switched on
	/// with the campaign's app reported as installed.
	/// </summary>
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void NoBannerWithoutCrossPromoOrWithTheAppInstalled(bool promo, bool installed) {
		var player = new Player();
		// Both the pref and the installed app list are set before Start loads the Intro scene.
		PlayerPrefs.SetInt(MelreDor.Promo.PromoPrefsKey, promo ? 1 : 0);
		if (installed) MelreDor.Native.Device.InstalledApps.Add("com.example.plants");
		player.Start();
		Host.Run(4);
		Assert.Null(BannerController.Instance);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith(Impression));
		Assert.Contains("device show grow tool", player.Lines);
	}

	[Fact]
	public void TapOpensTheBigBannerAndEscapeClosesIt() {
		var player = Title();
		player.Tap("BannerButton");
		Assert.Equal(BannerController.BannerState.ShowingBigBanner, State());
		Assert.Contains(player.Lines, l => l.StartsWith(Open));
		// While the big banner is open the controller aims the master volume at 0.2. The store
		// test checks the same value after a failed open.
		Assert.Equal(0.2f, BannerController.Instance.GetMasterVolumeTarget());
		Host.Run(1);
		Host.Key(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.Equal(BannerController.BannerState.ShowingMinimisedBanner, State());
	}

	/// <summary>Opens the big banner, then taps its button for the target: the banner itself for a
	/// video, its Open button for a web view or the store.</summary>
	static void OpenTarget(Player player, bool video = false) {
		player.Tap("BannerButton");
		Host.Run(1);
		var button = video ? BannerController.Instance.banner.bannerButton.gameObject : GameObject.Find("Open");
		Host.Tap(Host.ScreenPointOf(button));
		Host.FeedInput();
		Host.Run(1);
	}

	[Fact]
	public void VideoTargetPlaysTheVideo() {
		var player = Title(BannerTarget.Video);
		OpenTarget(player, true);
		// With a video target the outward link is recorded as soon as the movie plays, unlike web
		// targets, which record it only once the web view closes.
		Assert.Contains("device play movie PlantsTrailer.mp4", player.Lines);
		Assert.Contains(player.Lines, l => l.StartsWith(OutwardLink));
	}

	/// <summary>Also for a big banner without a video child.</summary>
	[Theory]
	[InlineData(BannerTarget.WebView, "https://plants.example/campaign")]
	[InlineData(BannerTarget.Store, "https://store.example/plants")]
	[InlineData(BannerTarget.WebView, "https://plants.example/campaign", false)]
	public void WebTargetsOpenOnlyBehindThePassedGate(BannerTarget target, string url, bool withVideo = true) {
		var player = Title(target);
		// The cast throws if the first campaign's prefab is not a BigBanner. Clearing video checks
		// that the parental gate path works without a video child.
		if (!withVideo) ((BigBanner)BannerController.Instance.bannerCampaigns[0].bannerPrefab).video = null;
		OpenTarget(player);
		Assert.True(ParentalLock.visible);
		Assert.True(MelreDor.Native.Device.GateShown);
		MelreDor.Native.Device.AnswerGate(true);
		Host.Run(0.5f);
		Assert.False(ParentalLock.visible);
		Assert.Contains("device web view " + url, player.Lines);
		// The outward link must not be recorded while the web view is open. After CloseWebView,
		// Assert.Single demands exactly one such line.
		Assert.DoesNotContain(player.Lines, l => l.StartsWith(OutwardLink));
		MelreDor.Native.Device.CloseWebView();
		Host.Run(1);
		Assert.Single(player.Lines, l => l.StartsWith(OutwardLink));
		Assert.Equal(BannerController.BannerState.ShowingBigBanner, State());
	}

	[Fact]
	public void StoreTargetWithoutAStoreClosesAgain() {
		var player = Title(BannerTarget.Store);
		// An empty store URL means no gate is shown, the big banner stays open and the volume
		// target stays at 0.2.
		BannerController.Instance.GetPlatformConfiguration().storeURL = "";
		OpenTarget(player);
		Assert.False(MelreDor.Native.Device.GateShown);
		Assert.Equal(BannerController.BannerState.ShowingBigBanner, State());
		Assert.Equal(0.2f, BannerController.Instance.GetMasterVolumeTarget());
	}

	[Fact]
	public void FailedGateOpensNothing() {
		var player = Title();
		OpenTarget(player);
		// Answering the gate with false must print no line starting with "device web view", and
		// the big banner stays open.
		MelreDor.Native.Device.AnswerGate(false);
		Host.Run(1);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("device web view"));
		Assert.Equal(BannerController.BannerState.ShowingBigBanner, State());
	}

	/// <summary>
	/// Needs a Player constructed first, since the file goes into that Player's persistentDataPath.
	/// The new Player gets the same folder.
	/// </summary>
	static BannerController Served(string json) {
		string file = Path.Combine(Application.persistentDataPath, "banner-dates.json");
		File.WriteAllText(file, json);
		var server = new FileServer(file);
		Scenes.PointBannerServerAt(server.Address);
		var player = new Player(Application.persistentDataPath);
		Scenes.PointBannerServerAt(server.Address);
		player.Start();
		// The controller is captured before running, because BannerController.Instance may be null
		// afterwards, as the next test asserts.
		var controller = BannerController.Instance;
		Host.Run(1.5f);
		server.Dispose();
		return controller;
	}

	[Fact]
	public void ServerOverridesChangeTheCampaignAndTheStore() {
		// This Player only supplies a fresh data folder for Served to write into.
		new Player();
		var controller = Served("{\"bannerCampaigns\": [{\"campaignName\": \"Plants\", \"startDate\": \"2040-02-03\", \"teaserText\": \"Soon\"}], " +
			"\"platformConfigurations\": {\"googleplay\": \"https://store.example/new\"}}");
		// For example, "2040-02-03" parses to year 2040 and day 3. The googleplay entry replaces
		// storeURL of the first platform configuration.
		Assert.Equal(2040, controller.bannerCampaigns[0].startDate.year);
		Assert.Equal(3, controller.bannerCampaigns[0].startDate.day);
		Assert.Equal("Soon", controller.bannerCampaigns[0].teaserText);
		Assert.Equal("https://store.example/new", controller.platformConfigurations[0].storeURL);
		Assert.Null(BannerController.Instance);
	}

	[Fact]
	public void InvalidOverridesOrNoServerChangeNothing() {
		new Player();
		// Malformed JSON leaves the built-in campaign untouched (start year 2017) and the
		// minimised banner showing.
		var controller = Served("{ not json");
		Assert.Equal(2017, controller.bannerCampaigns[0].startDate.year);
		Assert.Equal(BannerController.BannerState.ShowingMinimisedBanner, State());
		var player = Title();
		Assert.Contains(player.Lines, l => l.StartsWith("warning: Error for url"));
		Assert.Equal("https://store.example/plants", BannerController.Instance.platformConfigurations[0].storeURL);
	}

	[Fact]
	public void PlayDismissesTheBannerAndGoesToTheLab() {
		var player = Title();
		// Lab is registered to create a marker object, so its load shows up in
		// Application.loadedLevelName.
		Host.RegisterScene("Lab", () => Player.Marker("Lab"));
		Host.Run(2);
		player.Tap("PlayButton");
		Host.Run(0.2f);
		Assert.Equal(BannerController.BannerState.Dismissing, State());
		Host.Run(3);
		Assert.Equal("Lab", Application.loadedLevelName);
	}
}
