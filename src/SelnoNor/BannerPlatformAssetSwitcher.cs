/*
 * A ScriptableObject mapping platforms to a material and mesh; a lookup takes the first matching
 * entry, and for any platform but iOS falls back to the GooglePlay entry.
 */
using System;
using UnityEngine;

namespace SelnoNor
{
	public class BannerPlatformAssetSwitcher : ScriptableObject
	{
		[Serializable]
		public class PlatformAssetConfig
		{
			public NorvoRa.Platform platform;
			public Material material;
			public Mesh mesh;
		}

		public PlatformAssetConfig[] platformAssets;

		public PlatformAssetConfig GetAssetConfiguration(NorvoRa.Platform platform, bool assumeGooglePlayIfNotFound = true)
		{
			PlatformAssetConfig returnedConfig = null;

			for (var i = 0; i < platformAssets.Length; i++) {
				if (platform == platformAssets[i].platform) {
					return platformAssets[i];
				}
			}

			// Return default one
			if (platform != NorvoRa.Platform.iOS && assumeGooglePlayIfNotFound) {
				// Passing false stops a second fallback, so a missing GooglePlay entry yields
				// null.
				return GetAssetConfiguration(NorvoRa.Platform.GooglePlay, false);
			}

			return returnedConfig;
		}
	}
}
