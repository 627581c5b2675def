/*
 * Sizes a banner to the controller's camera and turns touches into button presses and releases
 * that drive the shared BannerController. Awake reads BannerController.Instance, so the controller
 * must exist first. The controller then calls SetBannerConfiguration, and while its state is not
 * None and no parental lock shows, it forwards touch lists to OnTouch. OnTouch follows one touch
 * at a time through OnTouchStart, OnTouchUpdate and OnTouchEnd, which subclasses may override
 * along with the fade hooks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SelnoNor
{
	public class Banner : MonoBehaviour
	{
		public BannerButton closeButton;
		public BannerButton bannerButton;
		public BannerButton mainButton;
		public TextBox teaserTextBox;

		[System.NonSerialized]
		public float resizeFactor = 1;

		protected BannerController _controller;

		private BannerButton _activeBannerButton;
		
		private STTouch _touch;
		private BannerButton _touchedButton;
		private Vector2 _touchStartPos;

		public void Awake()
		{
			_controller = BannerController.Instance;
			SetSize();
		}

		/// <summary>
		/// Picks one uniform scale so the banner button's width equals resizeFactor times the
		/// screen's world width, capped so its height stays within 90% of the screen's world
		/// height. Example: screen 10 by 6 units, button 5 by 3, factor 1: scale 2 gives height 6,
		/// over 5.4, so scale becomes 6 / 3 * 0.9 = 1.8.
		/// </summary>
		private void SetSize()
		{
			Bounds buttonBounds = bannerButton.collider.bounds;
			Vector3 topLeft = _controller.camera.ScreenToWorldPoint(Vector3.zero);
			Vector3 bottomRight = _controller.camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

			float xScale = resizeFactor * Mathf.Abs(bottomRight.x - topLeft.x) / buttonBounds.size.x;
			float yScale = buttonBounds.size.y * xScale;

			float camSizeY = Mathf.Abs(bottomRight.y - topLeft.y);

			if (yScale > camSizeY * 0.9f) {
				xScale = camSizeY / buttonBounds.size.y * 0.9f;
			}

			transform.localScale = Vector3.one * xScale;
		}

		/// <summary>
		/// The controller calls this right after instantiating the prefab; the chosen button is the
		/// one OnTouch hit-tests and OnTargetFullyClosed brings back.
		/// </summary>
		public void SetBannerConfiguration(BannerConfiguration bannerConfiguration)
		{
			_activeBannerButton = GetActiveBannerButtonBasedOnConfiguration(bannerConfiguration);
			
			if (teaserTextBox.textMesh != null) {
				teaserTextBox.SetText(bannerConfiguration.teaserText);
			}
		}
		
		protected virtual BannerButton GetActiveBannerButtonBasedOnConfiguration(BannerConfiguration bannerConfiguration)
		{
			return mainButton;
		}

		//
		// Calls from controller
		//

		public virtual void FadeIn()
		{}
		
		public virtual void FadeOut()
		{}

		public virtual void OnOpenBanner()
		{}
		
		public virtual void OnCloseBanner()
		{}

		/// <summary>
		/// Returning false lets the controller's opening and closing states advance on its next
		/// Update without waiting for a fade.
		/// </summary>
		public virtual bool IsFading()
		{
			return false;
		}

		public virtual void OnTargetFullyClosed()
		{
			_activeBannerButton.Appear();
		}

		/// <summary>
		/// With no touch tracked, only the first unused Press in the list is examined, and only
		/// while a banner shows and bannerButton's animation is idle; the close button wins over
		/// the active button. When a close button exists, every such press is claimed and marked
		/// used, so a tap anywhere can become a close.
		/// </summary>
		public virtual void OnTouch(List<STTouch> touches)
		{
			if (_touch == null) {
				// Check no touches on UI
				if (!_controller.IsShowingBanner() || bannerButton.animation.isPlaying) {
					return;
				}

				for (int i = 0; i < touches.Count; i++) {
					STTouch touch = touches[i];

					if (touch.State == STTouchState.Press && !touch.Used) {
						Ray touchRay = TouchToRay(touch);
						
						// Check ray is on close button
						if (closeButton != null && closeButton.IsInterestedInTouchRay(touchRay)) {
							_touchedButton = closeButton;
						}
						// Check ray is on banner button
						else if (_activeBannerButton != null && _activeBannerButton.IsInterestedInTouchRay(touchRay)) {
							_touchedButton = _activeBannerButton;
						}
						else {
							_touchedButton = null;
						}

						// We check if we hit a button or just the banner
						if (closeButton != null || _touchedButton != null) {
							_touch = touch;
							touch.Used = true;
						}
						
						break;
					}
				}

				if (_touch != null) {
					_touchStartPos = _touch.Position;
					OnTouchStart(_touch, _touchedButton);
				}
			}
			else if (_touch.State == STTouchState.Hold) {
				OnTouchUpdate(_touch, _touchedButton);
			}
			else if (_touch.State == STTouchState.Release) {
				OnTouchEnd(_touch, _touchedButton);
				_touch = null;
				_touchedButton = null;
			}
		}

		private Ray TouchToRay(STTouch touch)
		{
			// Ray normalises its direction, so the hit range comes from the distance given to
			// Raycast, not from the factor 100.
			return new Ray(touch.ScreenPositionAtDepth(_controller.camera, 0), _controller.camera.transform.forward * 100);
		}

		protected virtual void OnTouchStart(STTouch touch, BannerButton interactedButton)
		{
		}

		protected virtual void OnTouchUpdate(STTouch touch, BannerButton interactedButton)
		{
			// We do this here instead of in deal with hover so we just do stuff for pressed buttons
			if (interactedButton != null) {
				// Passing false keeps a pressed button testable, so UpdateOnButton can toggle its
				// animations as the finger leaves and returns.
				var touchRay = TouchToRay(touch);
				var isOnButton = interactedButton.IsInterestedInTouchRay(touchRay, false);
				interactedButton.UpdateOnButton(isOnButton);
			}
		}
		
		protected virtual void OnTouchEnd(STTouch touch, BannerButton interactedButton)
		{
			var maxDist = Screen.height;
			var minDist = 0.2f;

			var isFirstFrame = touch.FramesDown == 0;
			// Cancels when released on the first frame, or when the touch began in the top or
			// bottom 20% of the screen height and moved vertically more than 5% of it. Example:
			// height 1000, start y 900, end y 830: 70 > 50, so cancel.
			if (isFirstFrame || ((_touchStartPos.y > maxDist * (1 - minDist) || _touchStartPos.y < maxDist * minDist) && Mathf.Abs(_touchStartPos.y - touch.Position.y) > maxDist * (minDist * 0.25f))) {
				if (interactedButton != null) {
					// We released outside
					interactedButton.ReleaseOutside();
					interactedButton = null;
				}
			} else {	
				Ray touchRay = TouchToRay(touch);
				// Closing
				if (interactedButton == null) {
					// Close only if it's touching the banner
					RaycastHit result;
					// Reached only when a close button exists; a release whose ray misses the
					// banner button's collider tracks a close and calls Close.
					if (!bannerButton.collider.Raycast(touchRay, out result, 100)) {
						_controller.TrackEvent(BannerTracking.CLOSE_ID);
						_controller.Close();
					}
				}
				// Pressed a button
				else {
					bool onButton = interactedButton.IsInterestedInTouchRay(touchRay, false);

					if (onButton) {
						interactedButton.Release();
						if (interactedButton == closeButton) {
							_controller.TrackEvent(BannerTracking.CLOSE_ID);
							_controller.Close();
						}
						else {
							// Open swaps the minimised banner for the big one, or from the big
							// banner starts opening the target.
							_controller.Open();
						}
					} else {
						// We released outside
						interactedButton.ReleaseOutside();
					}
				}
			}
		}
	}
}
