/*
 * Builds a full-screen banner that can host a video child or a store child. Awake hands the
 * banner's collider to the child buttons and hides both children; the configuration later
 * activates one of them and returns its button. Opening and closing fade the controller's
 * background quad. Each fade call goes through the video animation when the video child is active,
 * otherwise through the controller's overlay quad. Touches are marked used once the base class has
 * handled them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelnoNor {
    public class BigBanner : Banner {
        public BannerVideo video;
        public BannerStore store;

        public Color backgroundColor;
        public Color overlayColor;
        private Color _fadedOverlayColor;
        private Color _fadedBackgroundColor;

        void Awake() {
            base.Awake();
            // The faded copies keep the RGB of the chosen colors with zero alpha, so the quad
            // fades change only transparency.
            _fadedBackgroundColor = backgroundColor;
            _fadedBackgroundColor.a = 0;
            _fadedOverlayColor = overlayColor;
            _fadedOverlayColor.a = 0;

            if (video != null) {
                // The video button always takes the banner collider, but the store button takes it
                // only when it has none of its own.
                video.startVideoButton.collider = bannerButton.collider;
                video.gameObject.SetActive(false);
            }

            if (store != null) {
                if (store.storeButton.collider == null) {
                    store.storeButton.collider = bannerButton.collider;
                }
                store.gameObject.SetActive(false);
            }
        }

        protected override BannerButton GetActiveBannerButtonBasedOnConfiguration(BannerConfiguration bannerConfiguration) {
            if (bannerConfiguration.target == BannerTarget.Video) {
                video.gameObject.SetActive(true);
                return video.startVideoButton;
            } else if (bannerConfiguration.target == BannerTarget.Store) {
                store.gameObject.SetActive(true);
                return store.storeButton;
            } else if (bannerConfiguration.target == BannerTarget.WebView) {
                store.gameObject.SetActive(true);
                return store.storeButton;
            }
            // Any other target is left to the base class.
            return base.GetActiveBannerButtonBasedOnConfiguration(bannerConfiguration);
        }

        public override void OnTouch(List<STTouch> touches) {
            base.OnTouch(touches);
            for (int i = 0; i < touches.Count; i++) {
                // This runs after base.OnTouch, so the base handling sees the touches before they
                // are flagged.
                touches[i].Used = true;
            }
        }

        public override void OnOpenBanner() {
            // Opening fades the background in over 0.9 s, while closing fades it out over 0.3 s.
            _controller.backgroundQuad.Fade(_fadedBackgroundColor, backgroundColor, 0.9f);
        }

        public override void OnCloseBanner() {
            _controller.backgroundQuad.Fade(backgroundColor, _fadedBackgroundColor, 0.3f);
        }

        public override void FadeIn() {
            // Which child is active decides which fade runs, so FadeIn, FadeOut and IsFading stay
            // on the same path. Without a video child the overlay fades.
            if (video != null && video.gameObject.activeSelf) {
                video.FadeIn(_controller.videoBackgroundColor);
            } else {
                // The overlay fades take 0.05 s in each direction.
                _controller.fadeQuad.Fade(_fadedOverlayColor, overlayColor, 0.05f);
            }
        }

        public override void FadeOut() {
            if (video != null && video.gameObject.activeSelf) {
                video.FadeOut(_controller.videoBackgroundColor);
            } else {
                _controller.fadeQuad.Fade(overlayColor, _fadedOverlayColor, 0.05f);
            }
        }

        public override bool IsFading() {
            if (video != null && video.gameObject.activeSelf) {
                return video.IsFading();
            } else {
                return _controller.fadeQuad.IsFading();
            }
        }
    }
}
