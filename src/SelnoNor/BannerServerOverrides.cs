/*
 * Fetches a JSON document from a debug or normal endpoint and patches the given campaign and
 * platform configurations in place. Update is a coroutine: it waits for the download, then yields
 * a frame after reading the text and again after parsing. Campaign start dates and teaser texts
 * are updated first, then platform store URLs. A download error, or JSON that is not an object,
 * leaves both arrays untouched.
 */
using UnityEngine;
using System;
using System.Collections;

namespace SelnoNor {

public class BannerServerOverrides {

		private const string BANNER_DATES_URL = "https://banner-config.example/lab-banner-dates.json";

		private const string BANNER_DATES_DEBUG_URL = "https://banner-config-debug.example/lab-banner-dates.json";

		/// <summary>
		/// Checked on each call, so the error log names the same endpoint that was fetched.
		/// </summary>
		private static string GetURL() {
			return BannerController.debug ? BANNER_DATES_DEBUG_URL : BANNER_DATES_URL;
		}

		public static IEnumerator Update(BannerConfiguration[] campaignConfigurations, BannerPlatformConfiguration[] platformConfigurations) {
			WWW www = new WWW(GetURL());
			yield return www;

			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogWarning("Error for url " + GetURL() + ": " + www.error);
				www.Dispose();
				yield break;
			}

			string res = www.text;
			www.Dispose();
			// Yielding here and after parsing splits the work over separate frames.
			yield return null;

			SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse(res);
			yield return null;

			if (root == null || !root.IsObject) {
				Debug.LogError("Invalid json " + res);
				yield break;
			}

			UpdateCampaignConfigurations(root["bannerCampaigns"], campaignConfigurations);
			// Runs even if the campaign section was missing or invalid, because each section is
			// checked by itself.
			UpdatePlatformConfigurations(root["platformConfigurations"], platformConfigurations);
		}

		private static void UpdatePlatformConfigurations(SimpleJSON.JSONNode root, BannerPlatformConfiguration[] platformConfigurations) {
			if (root == null || !root.IsObject) {
				Debug.LogError("Invalid json");
				return;
			}

			for (int iPlatform = 0; iPlatform < platformConfigurations.Length; iPlatform++) {
				BannerPlatformConfiguration conf = platformConfigurations[iPlatform];
				// Keys are lower-case enum names, e.g. a platform value named Android is looked up
				// under "android". A missing or empty value keeps the existing URL.
				string key = conf.platform.ToString().ToLower();

				string url = root[key].Value;
				if (!string.IsNullOrEmpty(url)) {
					conf.storeURL = url;
				}
			}
		}

		private static void UpdateCampaignConfigurations(SimpleJSON.JSONNode element, BannerConfiguration[] campaignConfigurations) {
			if (element == null || !element.IsArray) {
				Debug.LogError("Invalid json");
				return;
			}

			for (int i = 0; i < element.Count; i++) {
				SimpleJSON.JSONNode node = element[i];
				if (!node.IsObject) {
					Debug.LogError("Invalid json " + element);
					// A non-object entry stops the loop, so entries before it stay applied and
					// later ones are skipped.
					return;
				}

				string name = node["campaignName"].Value;
				for (int iCampaign = 0; iCampaign < campaignConfigurations.Length; iCampaign++) {
					BannerConfiguration conf = campaignConfigurations[iCampaign];
					// Matching is exact and case-sensitive. JSON names with no match are ignored,
					// and only the first matching configuration is changed.
					if (conf.name.Equals(name, StringComparison.Ordinal)) {
						string startDateString = node["startDate"].Value;
						if (string.IsNullOrEmpty(startDateString)) {
							// "startDate" wins; "playStartDate" is only read when it is missing or
							// empty.
							startDateString = node["playStartDate"].Value;
						}
						if (!string.IsNullOrEmpty(startDateString)) {
							conf.startDate = new BannerDate(startDateString);
						}

						string teaserTextString = node["teaserText"].Value;
						if (!string.IsNullOrEmpty(teaserTextString)) {
							conf.teaserText = teaserTextString;
						}
						break;
					}
				}
			}
		}
	}
}
