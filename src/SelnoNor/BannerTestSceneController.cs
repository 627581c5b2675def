/*
 * Test harness that sets the debug platform in Awake, then half a second into Start can swap the
 * controller's campaigns for a single test campaign and show the banner GUI. The campaign is
 * either an existing one picked by name or one built from the inspector's prefabs and target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorvoRa;

namespace SelnoNor {
	public class BannerTestSceneController : MonoBehaviour {
		public bool setParams = false;
		public Banner smallBanner;
		public Banner bigBanner;
		public BannerTarget target;
		public string teaserText;
		public Platform targetPlatform;
		public string selectedCampaign;

		void Awake() {
			// Done in Awake so the platform is set before any Start asks the controller for its
			// platform configuration.
			BannerController.Instance.SetDebugPlatform(targetPlatform);
		}

		IEnumerator Start () {
			yield return new WaitForSeconds(0.5f);
			BannerController bannerController = BannerController.Instance;

			if (setParams) {
				BannerConfiguration testConfig = null;
				for (int i = 0; i < bannerController.bannerCampaigns.Length; i++) {
					if (bannerController.bannerCampaigns[i].name == selectedCampaign) {
						testConfig = bannerController.bannerCampaigns[i];
						break;
					}
				}
				if (testConfig == null) {
					testConfig = new BannerConfiguration();
					testConfig.bannerPrefab = bigBanner;
					testConfig.minimisedBannerPrefab = smallBanner;
					testConfig.target = target;
				}

				if (!string.IsNullOrEmpty(teaserText)) {
					testConfig.teaserText = teaserText;
				}
				// The start date is reset with the parameterless BannerDate constructor.
				testConfig.startDate = new BannerDate();
				testConfig.name = "TEST SCENE";
				bannerController.bannerCampaigns = new BannerConfiguration[1] { testConfig };
			}

			bannerController.ShowGUI(null);
		}
	}
}
