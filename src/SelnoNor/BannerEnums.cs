/*
 * Banner click destinations and how often a banner is shown.
 */
using UnityEngine;

namespace SelnoNor {
	public enum BannerTarget {
		Video,
		WebView,
		Store
	}

	public enum BannerPeriodicityEnum {
		EveryAppStart,
		Never,
	}
}
