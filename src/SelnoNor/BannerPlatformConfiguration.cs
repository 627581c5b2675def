/*
 * Per-platform settings: the bundle ID whose installation hides the banner, the store URL for
 * Store targets, and badge assets.
 */
using System;
using UnityEngine;

namespace SelnoNor
{
	[Serializable]
	public class BannerPlatformConfiguration
	{
		public NorvoRa.Platform platform;

		[Tooltip("If this app isn't installed then the banner will show up")]
		public string appBundleID;
		[Tooltip("Url to open when clicked post launch banner")]
		public string storeURL;

		[Header("Assets")]
		public string resourcesFolderPath;
		public Texture2D platformBadge;
		public float badgeAspect;
	}
}
