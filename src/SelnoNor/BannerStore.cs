/*
 * Puts the platform badge texture on its renderer, then stretches the renderer vertically to fit
 * the badge's aspect ratio.
 */
using UnityEngine;

namespace SelnoNor {
	public class BannerStore : MonoBehaviour {
		public BannerButton storeButton;
		public Renderer platformBadgeRenderer;

		public void Start() {
			BannerPlatformConfiguration conf = BannerController.Instance.GetPlatformConfiguration();

			platformBadgeRenderer.material.mainTexture = conf.platformBadge;
				Bounds bounds = platformBadgeRenderer.bounds;
			float ratio = bounds.size.x / bounds.size.y;
			Vector3 scale = platformBadgeRenderer.transform.localScale;
			// Multiplies y by ratio / badgeAspect. For example, bounds of 2 by 1 give ratio 2;
			// with badgeAspect 4, y is halved, so the shape becomes 2 by 0.5.
			scale.y *= (1 / (conf.badgeAspect / ratio));
			platformBadgeRenderer.transform.localScale = scale;
		}
	}
}
