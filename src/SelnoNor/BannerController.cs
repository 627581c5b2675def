#define SIMPLYTOUCH_INSTALLED

using System;
using UnityEngine;

namespace SelnoNor
{
	public class BannerController : MonoBehaviour
	{
		public enum BannerState
		{
			None,
			ShowingMinimisedBanner,
			ShowingBigBanner,
			OpeningTarget,
			OpenedTarget,
			ClosingTarget,
			Dismissing,
		}

		public delegate void OnBannerDestroyed();

		[Header("References")]
		public Camera camera;

		[NonSerialized]
		public Banner banner;

		public BannerFadeQuad fadeQuad;

		public BannerFadeQuad backgroundQuad;

		public AudioSource audioSource;

		private Banner _smallBannerInstance;
		private Banner _bigBannerInstance;

		[Header("Target configuration")]
		public string videoPath;
		public Color videoBackgroundColor;
		public string webCampaignURL;
		[Tooltip("If platform not found or not set then it will use this bundle ID")]
		public string defaultBundleID;

		[Header("Config")]
		public BannerConfiguration[] bannerCampaigns;

		public BannerPlatformConfiguration[] platformConfigurations;

		private BannerConfiguration _activeBannerConfiguration;
		private BannerPlatformConfiguration _activePlatformConfiguration;

		private BannerState _state;

		public static bool debug;

		private OnBannerDestroyed _onBannerDestroyed;

		private static BannerController _instance;
		public static BannerController Instance { get { return _instance; } }

		private bool _isWebViewOpened;
		private bool _isShowingParentalLock;

		public float GetMasterVolumeTarget()
		{
			// Should stay in sync with BannerContrller.Update, always fade when compal will start/stops
			if (_state == BannerState.OpeningTarget || _state == BannerState.OpenedTarget) {
				return 0;
			}

			if (_state == BannerState.ShowingBigBanner || _state == BannerState.ClosingTarget) {
				return 0.2f;
			}

			return 1;
		}

		public bool IsShowingFullScreen()
		{
			return _state == BannerState.ShowingBigBanner || _state == BannerState.OpeningTarget || _state == BannerState.OpenedTarget
				|| _state == BannerState.ClosingTarget;
		}

		public BannerState GetCurrentState()
		{
			return _state;
		}

		void Awake()
		{
			_instance = this;
		}

		void Start()
		{
#if SIMPLYTOUCH_INSTALLED
			SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, int.MaxValue - 1);
#endif
			_activePlatformConfiguration = FetchPlatformConfiguration(NorvoRa.Platform.Unknown);
		}

		private void OnTouch(System.Collections.Generic.List<STTouch> touches)
		{
			if (_state != BannerState.None && !MelreDor.Facade.IsParentalLockVisible()) {
				banner.OnTouch(touches);
			}
		}

		void Update()
		{
			// Should stay in sync with DetermineScaleAndAlpha
			if (_state == BannerState.OpeningTarget) {
				OpeningTargetUpdate();
			} else if (_state == BannerState.ClosingTarget) {
				ClosingTargetUpdate();
			} else if (_state == BannerState.Dismissing) {
				DismissingUpdate();
			}
		}

		void LateUpdate()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && _state == BannerState.ShowingBigBanner && !MelreDor.Facade.IsParentalLockVisible()) {
				Close();
			}
		}

		public void ShowGUI(OnBannerDestroyed onBannerDestroyed = null)
		{
			if (_state == BannerState.None) {
				_onBannerDestroyed = onBannerDestroyed;

				StartCoroutine(_ShowGUI());
			}
		}

		private System.Collections.IEnumerator _ShowGUI()
		{
			gameObject.SetActive(true);

			yield return StartCoroutine(BannerServerOverrides.Update(bannerCampaigns, platformConfigurations));

			BannerConfiguration configuration;
			if (ShouldShow(out configuration)) {
				_activeBannerConfiguration = configuration;
				gameObject.SetActive(true);
				banner = InstantiateBanner(_activeBannerConfiguration.minimisedBannerPrefab);

				TrackEvent(BannerTracking.IMPRESSION_ID);
				MelreDor.Facade.ShowGUI(true, true);

				_state = BannerState.ShowingMinimisedBanner;
				banner.bannerButton.Appear();
			} else {
				Destroy();	
			}
		}

		/**
		 * This forcefully hides the Marketing GUI, by dismissing the Banner
		 * 
		 * If the banner is showing it will animate out
		 * In either case the GameObject will be destroyed at the end and
		 * then the developer can re-check for a marketing asset later
		 */
		public void HideGUI()
		{
			Dismiss(true);
		}

		public void Dismiss(bool animate = true)
		{
			if (IsShowingBanner() || !animate) {
				_state = BannerState.Dismissing;
				banner.bannerButton.Disappear(animate);
			}
		}

		public void Open()
		{
			if (_state == BannerState.ShowingBigBanner) {
				_state = BannerState.OpeningTarget;
				TrackEvent(BannerTracking.CLICK_LINK_ID);
				banner.FadeIn();
			} else if (_state == BannerState.ShowingMinimisedBanner) {
				banner.bannerButton.Disappear();

				banner = InstantiateBanner(_activeBannerConfiguration.bannerPrefab);

				TrackEvent(BannerTracking.OPEN_ID);
				MelreDor.Facade.HideGUI(true);
				_state = BannerState.ShowingBigBanner;
				banner.bannerButton.Appear();
			}
		}

		public void Close(bool animate = true)
		{
			if (_state == BannerState.ShowingBigBanner) {
				banner.bannerButton.Disappear(animate);
				_state = BannerState.ShowingMinimisedBanner;
				banner = InstantiateBanner(_activeBannerConfiguration.minimisedBannerPrefab);

				TrackEvent(BannerTracking.IMPRESSION_ID);
				MelreDor.Facade.ShowGUI(true, true);
				banner.bannerButton.Appear();
			} else if (_state == BannerState.ClosingTarget) {
				banner.bannerButton.Disappear(animate);
			}
		}

		private Banner InstantiateBanner(Banner bannerPrefab)
		{
			bool minimised = bannerPrefab == _activeBannerConfiguration.minimisedBannerPrefab;

			Banner bannerInstance = minimised ? _smallBannerInstance : _bigBannerInstance;

			if (bannerInstance != null) {
				BannerButton[] buttons = bannerInstance.GetComponentsInChildren<BannerButton>();
				for (int i = 0; i < buttons.Length; i++) {
					buttons[i].Reset();
				}
			} else {
				Banner newBannerInstance = null;

				if (bannerPrefab != null) {
					newBannerInstance = Instantiate(bannerPrefab) as Banner;
					newBannerInstance.transform.parent = transform;
					
					newBannerInstance.SetBannerConfiguration(_activeBannerConfiguration);
				}

				bannerInstance = newBannerInstance;
			}

			if (minimised) {
				_smallBannerInstance = bannerInstance;
			} else {
				_bigBannerInstance = bannerInstance;
			}

			if (banner != null) {
				banner.OnCloseBanner();
			}

			bannerInstance.OnOpenBanner();

			return bannerInstance;
		}

		public bool IsShowingBanner()
		{
			return _state == BannerState.ShowingBigBanner || _state == BannerState.ShowingMinimisedBanner;
		}

		private bool ShouldShow(out BannerConfiguration currentCampaign)
		{
			currentCampaign = null;

			// Check if cross promotion is enabled in tocagrow
			if (!MelreDor.Facade.IsCrossPromoEnabled()) {
				return false;
			}

			var today = DateTime.Today;
			for (var i = bannerCampaigns.Length - 1; i >= 0; i--) {
				var campaign = bannerCampaigns[i];
				if (campaign.GetStartDate() <= today) {
					currentCampaign = campaign;
					break;
				}
			}

			if (currentCampaign == null) {
				return false;
			}

			if (_activePlatformConfiguration == null) {
				return false;
			}

			// Check the platform is correct and the app isn't installed
			return currentCampaign.ShouldShow() && !MelreDor.Facade.IsAppInstalled(GetBundleID());
		}

		private BannerPlatformConfiguration FetchPlatformConfiguration(NorvoRa.Platform debugPlatform = NorvoRa.Platform.Unknown)
		{
			if (_activePlatformConfiguration != null) {
				return _activePlatformConfiguration;
			}

			var platform = debugPlatform == NorvoRa.Platform.Unknown ? MelreDor.Facade.GetActivePlatform() : debugPlatform;
			for (var i = 0; i < platformConfigurations.Length; i++) {
				var conf = platformConfigurations[i];
				if (conf.platform == platform) {
					return conf;
				}
			}

			return null;
		}

		public BannerConfiguration GetBannerConfiguration()
		{
			return _activeBannerConfiguration;
		}

		public BannerPlatformConfiguration GetPlatformConfiguration()
		{
			return _activePlatformConfiguration;
		}

		public void SetDebugPlatform(NorvoRa.Platform platform)
		{
			// The cached configuration is dropped, so the requested platform is looked up.
			_activePlatformConfiguration = null;
			_activePlatformConfiguration = FetchPlatformConfiguration(platform);
		}

		private string GetBundleID()
		{
			var config = GetPlatformConfiguration();

			if (config != null && config.appBundleID != null && config.appBundleID.Length > 0) {
				return config.appBundleID;
			}

			return defaultBundleID;
		}

		private string GetStoreURL()
		{
			var config = GetPlatformConfiguration();

			if (config != null && config.storeURL != null && config.storeURL.Length > 0) {
				return config.storeURL;
			}

			return null;
		}

		private void DismissingUpdate()
		{
			if (!banner.bannerButton.animation.isPlaying && !banner.IsFading()) {
				_state = BannerState.None;
				Destroy();
			}
		}
		
		private void Destroy()
		{
#if SIMPLYTOUCH_INSTALLED
			SimplyTouch.Instance.RemovePriorityTouchDelegate(OnTouch);
#endif
			if (_onBannerDestroyed != null) {
				_onBannerDestroyed();
				_onBannerDestroyed = null;
			}
			else {
				MelreDor.Facade.ShowGUI(true, false);
			}

			Destroy(gameObject);
		}

		private void OpeningTargetUpdate()
		{
			if (!banner.IsFading()) {
				_state = BannerState.OpenedTarget;

				OpenTarget();
			}
		}
		
		private void ClosingTargetUpdate()
		{
			if (!banner.IsFading()) {
				_state = BannerState.ShowingBigBanner;
				banner.OnTargetFullyClosed();
			}
		}

		private void OpenTarget()
		{
			StartCoroutine(OpenTargetCoroutine());
		}

		/**
		 *  We're interested in when the video has been watched, or the webview has been closed.
		 *  Because some of the webview's can be long lasting we don't want to just tie sporadic behaviours to the close event.
		 *  This will help us detect whether or not the user actually did click open on the webview or just dismissed the ad.
		 */
		private void OnWebViewClosed()
		{
			// OnWebViewDidDisappear get's called multiple times, so we need to know weather
			// it actually happened as a result of pressing open or not.
			if (_isWebViewOpened) {
				_isWebViewOpened = false;

				TrackEvent(BannerTracking.OUTWARD_LINK_ID);

				// Remove the event handlers
				MelreDor.Facade.OnParentsWebViewDidDisappear -= OnWebViewClosed;
				MelreDor.Facade.OnWebViewDidDisappear -= OnWebViewClosed;
			}
		}

		/**
		 *  For some reason the OnParentsWebViewWillAppear event is analogous to OnParentsWebViewDidDisappear.
		 *  This is here because for BetterWebViewPlugin on iOS, it does not stop showing the webview when OnBackPressed.
		 *  Therefore even when the webview is closed it still exists and requires to be dismissed TWICE.
		 * 
		 *  This is the handler to help us detect whether or not the user press the BACK button,
		 *  or on Android, back key within the webview.
		 */ 
		private void OnWebViewOpened()
		{
			_isShowingParentalLock = false;

			// Remove the event handlers
			MelreDor.Facade.OnParentsWebViewWillAppear -= OnWebViewOpened;
			MelreDor.Facade.OnWebViewWillAppear -= OnWebViewOpened;
		}

		private System.Collections.IEnumerator OpenTargetCoroutine()
		{
			_state = BannerState.OpenedTarget;

			if (_activeBannerConfiguration.target == BannerTarget.Video) {
				var col = videoBackgroundColor;
				col.a = 1.0f;

				TrackEvent(BannerTracking.OUTWARD_LINK_ID);

				MelreDor.Facade.PlayMovieWithProperties(videoPath, col, 0f, MelreDor.VideoAspectMode.AspectFill, true, true, false, true, false);
				yield return StartCoroutine(CloseTarget());

			} else {
				string webURL = null;

				if (_activeBannerConfiguration.target == BannerTarget.WebView) {
					webURL = webCampaignURL;
				} else if (_activeBannerConfiguration.target == BannerTarget.Store) {
					webURL = GetStoreURL();
				}
				if (webURL != null) {
					_isWebViewOpened = true;
					_isShowingParentalLock = true;
					ParentalLock.Show(delegate (bool success) {
						// If the user clicked the close button then we immediately will close the locked webview
						if (success) {
							// Set function references to properly track out links
							SetWebviewCallbacks();

							MelreDor.Facade.OpenParentalLockedWebView(webURL);

							StartCoroutine(WaitForWebView());
						}
						else {
							// This is so we don't have any parental lock displays
							StartCoroutine(CloseTarget());
						}
					});
				} else {
					// Nothing to open, so the target closes at once.
					StartCoroutine(CloseTarget());
				}
			}
		}
		private void SetWebviewCallbacks()
		{
			MelreDor.Facade.OnParentsWebViewDidDisappear += OnWebViewClosed;
			MelreDor.Facade.OnWebViewDidDisappear += OnWebViewClosed;

			MelreDor.Facade.OnParentsWebViewWillAppear += OnWebViewOpened;
			MelreDor.Facade.OnParentsWebViewDidDisappear += OnWebViewOpened;
		}
		private void UnsetWebviewCallbacks()
		{
			MelreDor.Facade.OnParentsWebViewDidDisappear -= OnWebViewClosed;
			MelreDor.Facade.OnWebViewDidDisappear -= OnWebViewClosed;

			MelreDor.Facade.OnParentsWebViewWillAppear -= OnWebViewOpened;
			MelreDor.Facade.OnParentsWebViewDidDisappear -= OnWebViewOpened;
		}
		private System.Collections.IEnumerator WaitForWebView()
		{
			while (_isWebViewOpened) {
				yield return null;
			}
			UnsetWebviewCallbacks();
			yield return StartCoroutine(CloseTarget());
		}

		private System.Collections.IEnumerator CloseTarget()
		{
			yield return null;
			yield return null;
			yield return null;
			
			_state = BannerState.ClosingTarget;
			banner.FadeOut();
		}

		public void PlayAudio(AudioClip clip)
		{
			if (clip != null) {
				audioSource.PlayOneShot(clip);
			}
		}

		public void TrackEvent(string eventName)
		{
			var targetAssetID =_activeBannerConfiguration.target == BannerTarget.Video ? BannerTracking.VIDEO_ASSET_ID : 
				BannerTracking.IMAGE_ASSET_ID;

			BannerTracking.SendEvent(eventName, new string[] {BannerTracking.CAMPAIGN_NAME_ID, _activeBannerConfiguration.name, 
				BannerTracking.CAMPAIGN_ASSETS_ID, targetAssetID});
		}

		void OnDestroy()
		{
			_instance = null;
		}
	}
}
