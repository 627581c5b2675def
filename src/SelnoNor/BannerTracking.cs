/*
 * Sends analytics events whose parameters are given as a flat sequence of alternating keys and
 * values. Every overload ends in the IEnumerable one, which turns the sequence into a dictionary
 * and passes it to Facade.TrackEvent. The list and dictionary are static and reused, and each is
 * cleared at the start of every call.
 */
using System.Collections.Generic;
using MelreDor;

namespace SelnoNor {
	public static class BannerTracking {
		public static string IMPRESSION_ID = "LocalNotifications - Banner Screen - Impression";
		public static string CLOSE_ID = "LocalNotifications - Banner Screen - Close";
		public static string OPEN_ID = "LocalNotifications - Banner Screen - Open";
		public static string OUTWARD_LINK_ID = "LocalNotifications - Banner Screen - Outward Link";
		public static string CLICK_LINK_ID = "LocalNotifications - Banner Screen - Click Link";

		public static string CAMPAIGN_NAME_ID = "campaign_name";
		public static string CAMPAIGN_ASSETS_ID = "campaign_assets";

		public static string VIDEO_ASSET_ID = "video";
		public static string IMAGE_ASSET_ID = "image";

		private static readonly List<string> empty = new List<string>(0);

		public static void SendEvent(string eventName) {
			// empty is a List, which the params string[] overload cannot take, so this goes
			// straight to the IEnumerable overload.
			SendEvent(eventName, empty);
		}

		public static void SendEvent(string eventName, params string[] keysAndValues) {
			parametersList.Clear();
			for (int i = 0; i < keysAndValues.Length; i++) {
				parametersList.Add(keysAndValues[i]);
			}
			SendEvent(eventName, parametersList);
		}

		/// <summary>
		/// Even positions are keys and odd positions are values. A trailing key with no value is
		/// dropped, and a repeated key keeps its first value. For example, a, 1, b, 2, a, 3, c
		/// gives a=1 and b=2.
		/// </summary>
		private static void InsertPairsIntoDict(Dictionary<string, object> dict, IEnumerable<string> pairs) {
			IEnumerator<string> enumerator = pairs.GetEnumerator();
			string key = null;
			while (enumerator.MoveNext()) {
				if (key == null) {
					key = enumerator.Current;
				} else {
					if (!dict.ContainsKey(key)) {
						dict.Add(key, enumerator.Current);
					}
					key = null;
				}
			}
		}

		public static void SendEvent(string eventName, IEnumerable<string> keysAndValues) {
			parameters.Clear();

			InsertPairsIntoDict(parameters, keysAndValues);
			Facade.TrackEvent(eventName, parameters, false);
		}

		/// <summary>
		/// Shared by every call and cleared before each fill, so it never carries earlier
		/// parameters into a later event.
		/// </summary>
		private static readonly Dictionary<string, object> parameters = new Dictionary<string, object>(10);

		private static readonly List<string> parametersList = new List<string>(10);
	}
}
