using System;
using UnityEngine;
using SelnoNor;

/// <summary>The title screen's cross-promo banner: a campaign that has started, its minimised and
/// big banners, the platforms, and where the banner leads (BANNER_TARGET: WebView, Video, Store).</summary>
public static partial class Scenes
{
	/// <summary>
	/// Read only when a campaign or test scene is built, so changing it afterwards leaves banners
	/// already built untouched.
	/// </summary>
	public static BannerTarget BannerTarget = BannerTarget.WebView;

	/// <summary>Points both of the banner server's host names at host:port on this machine.</summary>
	public static void PointBannerServerAt(string address) {
		// Both host names get the same address, so whichever one the banner asks for reaches the
		// one local server.
		WWW.Hosts["banner-config.example"] = address;
		WWW.Hosts["banner-config-debug.example"] = address;
	}

	/// <summary>
	/// Creates a child at the given local position, gives it a BannerButton backed by a box
	/// collider of the given size, and gives it five clips. Appear and disappear last 0.3 and the
	/// three press and release clips 0.1. Its collider is always a BoxCollider, which is what lets
	/// BigBanner cast it back.
	/// </summary>
	static BannerButton Button(string name, Transform parent, Vector3 at, Vector3 size) {
		var go = Create(name, parent, at);
		var button = go.AddComponent<BannerButton>();
		button.collider = go.AddComponent<BoxCollider>();
		((BoxCollider)button.collider).size = size;
		button.animation = Clips(go, "buttonAppear", 0.3f, "buttonDisappear", 0.3f, "buttonPress", 0.1f, "buttonReleaseOutside", 0.1f, "buttonRelease", 0.1f);
		Shown(go);
		return button;
	}

	static TextBox Teaser(Transform parent) {
		// At z = -0.1 the teaser sits just in front of its banner, on the side of the banner
		// camera at z = -10.
		var go = Create("Teaser", parent, new Vector3(0, -1, -0.1f));
		var box = go.AddComponent<TextBox>();
		box.textMesh = go.AddComponent<TextMesh>();
		return box;
	}

	/// <summary>Where the banner's own camera looks, away from the title screen.</summary>
	static readonly Vector3 BannerPlace = new Vector3(-100, 0, 0);

	static Banner SmallBanner() {
		var prefab = Host.Prefab("MinimisedBanner");
		prefab.transform.position = BannerPlace;
		// The 4 x 1 collider is the whole clickable area of the minimised banner.
		var button = Button("BannerButton", prefab.transform, Vector3.zero, new Vector3(4, 1, 1));
		var banner = prefab.AddComponent<Banner>();
		// A single button serves as both the banner button and the main button.
		banner.bannerButton = banner.mainButton = button;
		banner.teaserTextBox = Teaser(prefab.transform);
		// BottomPivot at y = -0.5 is half the button's height of 1, so it marks the button's
		// bottom edge.
		prefab.AddComponent<SmallBannerAspectChanger>().bottomPivot = Create("BottomPivot", prefab.transform, new Vector3(0, -0.5f, 0)).transform;
		return banner;
	}

	static Banner BigBanner() {
		var prefab = Host.Prefab("BigBanner");
		prefab.transform.position = BannerPlace;
		// Fits the banner to the screen's aspect before the banner sizes itself.
		var aspect = prefab.AddComponent<BigBannerAspectChanger>();
		var banner = prefab.AddComponent<BigBanner>();
		// The 8 x 5 button covers the big banner. Its half extents of 4 and 2.5 put the close
		// button at (3.5, 2) just inside the top-right corner.
		banner.bannerButton = banner.mainButton = Button("BannerButton", prefab.transform, Vector3.zero, new Vector3(8, 5, 1));
		// The aspect changer resizes the same collider the banner button clicks through, so the
		// two stay one object.
		aspect.bannerCollider = (BoxCollider)banner.bannerButton.collider;
		aspect.bannerMask = Create("Mask", prefab.transform).transform;
		Create("Pivot", aspect.bannerMask, new Vector3(3, 2, 0)).AddComponent<BannerAlternativeAspectPivot>();
		var moved = Create("Title", prefab.transform, new Vector3(0, 2, 0)).AddComponent<BannerAlternativeAspectReposition>();
		moved.applyReposition = true;
		// With applyReposition set, the title's custom local y of 2.5 is used in place of the y =
		// 2 it is created at.
		moved.customLocalPosition = new Vector3(0, 2.5f, 0);
		Create("Art", prefab.transform).AddComponent<BannerAlternativeAspectScale>();

		var plants = prefab.AddComponent<PlantsBigBannerController>();
		plants.fadeInCurve = AnimationCurve.Linear(0, 0, 1, 1);
		// The Veil renderer is the only one the plants controller fades, along the linear 0 to 1
		// curve.
		plants.fadeRenderers = new Renderer[] { Shown(Create("Veil", prefab.transform)) };
		plants.cornerPlateTransform = Create("CornerPlate", prefab.transform, new Vector3(-3, 2, -0.2f)).transform;
		plants.cornerTexts = new[] { Create("CornerText", plants.cornerPlateTransform).AddComponent<TextMesh>() };
		var logo = Create("PlantsLogo", prefab.transform, new Vector3(0, 1.5f, -0.2f));
		var eye = logo.AddComponent<GalleRex.TitleEyeController>();
		eye.eyes = new[] { Create("Eye", logo.transform).transform };
		eye.lowerLids = new[] { Create("LowerLid", logo.transform).transform };
		eye.upperLids = new[] { Create("UpperLid", logo.transform).transform };
		eye.startFollowTouchSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);
		logo.AddComponent<BannerLogoPlants>();
		var wave = Create("Wave", prefab.transform);
		// The clip name "wave" must match animationToPlay on the next line, or the delayed player
		// finds no clip.
		Clips(wave, "wave", 1f);
		wave.AddComponent<PlayDelayedAnimation>().animationToPlay = "wave";
		banner.closeButton = Button("CloseButton", prefab.transform, new Vector3(3.5f, 2, -0.5f), new Vector3(1, 1, 1));
		banner.teaserTextBox = Teaser(prefab.transform);
		banner.backgroundColor = new Color(0, 0, 0, 0.6f);
		banner.overlayColor = Color.white;

		var video = Create("Video", prefab.transform).AddComponent<BannerVideo>();
		// The video and store buttons use the same local offset, (0, -1.5, -0.5), each under its
		// own parent, so they occupy the same spot on the banner.
		video.startVideoButton = Button("PlayVideo", video.transform, new Vector3(0, -1.5f, -0.5f), new Vector3(2, 1, 1));
		video.animationTransform = video.transform;
		video.targetRenderers = new Renderer[] { Shown(Create("Frame", video.transform)) };
		banner.video = video;

		var store = Create("Store", prefab.transform).AddComponent<BannerStore>();
		store.storeButton = Button("Open", store.transform, new Vector3(0, -1.5f, -0.5f), new Vector3(2, 1, 1));
		var badge = Create("Badge", store.transform, new Vector3(2, -1.5f, -0.5f));
		badge.AddComponent<MeshFilter>();
		// The badge gets a MeshFilter first so that the renderer made by Shown has a mesh slot.
		// The same renderer is then shared by the store and the icon switcher.
		store.platformBadgeRenderer = Shown(badge);
		var icon = badge.AddComponent<BannerPlatformIconSwitcher>();
		icon.assetSwitcher = (BannerPlatformAssetSwitcher)Resources.Load("Banner/PlatformAssets");
		icon.targetRenderer = store.platformBadgeRenderer;
		banner.store = store;
		return banner;
	}

	/// <summary>A scene of its own for trying the banners: the banner with a test campaign.</summary>
	static void BannerTest() {
		MainCamera();
		var controller = CrossPromoBanner();
		var tester = Create("BannerTest").AddComponent<BannerTestSceneController>();
		tester.setParams = true;
		// Index 0 is safe because CrossPromoBanner always builds exactly one campaign.
		tester.smallBanner = controller.bannerCampaigns[0].minimisedBannerPrefab;
		tester.bigBanner = controller.bannerCampaigns[0].bannerPrefab;
		tester.target = BannerTarget;
		tester.teaserText = "Try the plants";
		tester.targetPlatform = NorvoRa.Platform.iOS;
		tester.selectedCampaign = "Test";
	}

	static BannerController CrossPromoBanner() {
		// Orthographic size 5 gives a view 10 units tall, which fits the big banner's 5-unit
		// height. Depth 2 draws this camera after cameras of lower depth.
		var camera = Create("BannerCamera", null, BannerPlace + new Vector3(0, 0, -10)).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		camera.depth = 2;

		var go = Create("BannerController", null, BannerPlace);
		// The AudioSource is added with autoplay off and then fetched again below, so the
		// controller and this object hold the same source.
		go.AddComponent<AudioSource>().playOnAwake = false;
		var controller = go.AddComponent<BannerController>();
		controller.camera = camera;
		controller.audioSource = go.GetComponent<AudioSource>();
		// The fade quad at z = -2 lies in front of the banners and the background quad at z = +1
		// behind them. Both renderers start disabled.
		controller.fadeQuad = Create("FadeQuad", go.transform, new Vector3(0, 0, -2)).AddComponent<BannerFadeQuad>();
		controller.backgroundQuad = Create("BackgroundQuad", go.transform, new Vector3(0, 0, 1)).AddComponent<BannerFadeQuad>();
		Shown(controller.fadeQuad.gameObject).enabled = false;
		Shown(controller.backgroundQuad.gameObject).enabled = false;
		controller.videoPath = "PlantsTrailer.mp4";
		controller.videoBackgroundColor = Color.black;
		controller.webCampaignURL = "https://plants.example/campaign";
		controller.defaultBundleID = "com.example.plants";

		var campaign = new BannerConfiguration {
			name = "Plants",
			minimisedBannerPrefab = SmallBanner(),
			bannerPrefab = BigBanner(),
			startDate = new BannerDate("2017-06-01"),
			teaserText = "Grow your own garden of plants",
			periodicity = BannerPeriodicityEnum.EveryAppStart,
			target = BannerTarget
		};
		controller.bannerCampaigns = new[] { campaign };
		// One entry per store platform, each with its own bundle ID and store link. Both use badge
		// aspect 3.
		controller.platformConfigurations = new[] {
			new BannerPlatformConfiguration { platform = NorvoRa.Platform.GooglePlay, appBundleID = "com.example.plants", storeURL = "https://store.example/plants", badgeAspect = 3 },
			new BannerPlatformConfiguration { platform = NorvoRa.Platform.iOS, appBundleID = "com.example.plants.ios", storeURL = "https://store.example/ios/plants", badgeAspect = 3 }
		};
		return controller;
	}
}
