/*
 * Plays a button's animation clips and sounds for appear, disappear, press, release and
 * release-outside, tracking whether it is pressed and whether the touch is over it. Banner drives
 * it: IsInterestedInTouchRay hit-tests a ray, UpdateOnButton follows a held touch, and Release or
 * ReleaseOutside ends it. Awake records the animated transform's local pose so Reset, called when
 * the controller reuses a banner, can restore it.
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerButton : MonoBehaviour
	{
		private const string buttonAppear = "buttonAppear";
		private const string buttonDisappear = "buttonDisappear";
		private const string buttonPress = "buttonPress";
		private const string buttonReleaseOutside = "buttonReleaseOutside";
		private const string buttonRelease = "buttonRelease";

		private const float fadeLength = 0.3f;

		[Header("References")]
		public Collider collider;
		public new Animation animation;

		[Header("Sounds")]
		public AudioClip appearAudioClip;
		public AudioClip disappearAudioClip;
		public AudioClip pressAudioClip;
		public AudioClip releaseOutsideAudioClip;
		public AudioClip releaseAudioClip;

		private bool _isPressed;
		private bool _isOnButton;
		private bool _isEnabled;

		private Quaternion _originalRotation;
		private Vector3 _originalPosition;
		private Vector3 _originalScale;

		public void Awake()
		{
			var animatedTransform = animation.transform;
			_originalPosition = animatedTransform.localPosition;
			_originalRotation = animatedTransform.localRotation;
			_originalScale = animatedTransform.localScale;
		}

		public void Reset()
		{
			// We just reset all the state of the buttons
			_isPressed = false;
			_isOnButton = false;
			_isEnabled = false;

			var animatedTransform = animation.transform;
			animatedTransform.localPosition = _originalPosition;
			animatedTransform.localRotation = _originalRotation;
			animatedTransform.localScale = _originalScale;
		}

		/// <summary>
		/// With the default true, a pressed button reports false; pass false to hit-test
		/// regardless. Hits count only within 100 units.
		/// </summary>
		public bool IsInterestedInTouchRay(Ray touchRay, bool ignoreIfIsPressed = true)
		{
			// If we started the touch on the button, we want the buttonUp to work no matter where the touch happens
			if (!ignoreIfIsPressed || !_isPressed) {
				RaycastHit result;
				return collider.Raycast(touchRay, out result, 100);
			}
			
			return false;
		}

		public void Appear()
		{
			_isEnabled = true;

			PlayAnimation(buttonAppear);

			// Audio
			PlayAudio(appearAudioClip);
		}

		/// <summary>
		/// Without animation the disappear clip starts at 70% of its length and no sound plays.
		/// </summary>
		public void Disappear(bool animate = true)
		{
			_isEnabled = false;

			if (animate) {
				PlayAnimation(buttonDisappear);

				// Audio
				PlayAudio(disappearAudioClip);
			} else {
				PlayAnimation(buttonDisappear, 0.7f);
			}
		}

		public void Press()
		{
			_isPressed = true;
			_isOnButton = true;

			PlayAnimation(buttonPress);

			// Audio
			PlayAudio(pressAudioClip);
		}

		/// <summary>
		/// Animation and sound play only if the touch was last over the button, so a touch already
		/// dragged off does not repeat them.
		/// </summary>
		public void ReleaseOutside()
		{
			_isPressed = false;
			
			if (_isOnButton) {
				_isOnButton = false;
				PlayAnimation(buttonReleaseOutside);
				PlayAudio(releaseOutsideAudioClip);
			}
		}

		public void Release()
		{
			_isPressed = false;
			_isOnButton = false;
			_isEnabled = false;

			PlayAnimation(buttonRelease);

			// Audio
			PlayAudio(releaseAudioClip);
		}

		/// <summary>
		/// Plays a clip only when the state changes, so repeated calls with the same value stay
		/// silent.
		/// </summary>
		public void UpdateOnButton(bool onButton)
		{
			if (_isOnButton != onButton) {
				if (onButton) {
					PlayAnimation(buttonPress);

					// Audio
					PlayAudio(pressAudioClip);
				} else {
					PlayAnimation(buttonReleaseOutside);

					// Audio
					PlayAudio(releaseOutsideAudioClip);
				}				
			}

			_isOnButton = onButton;
		}

		private void PlayAudio(AudioClip clip)
		{
			if (clip != null) {
				BannerController.Instance.PlayAudio(clip);
			}
		}
		
		/// <summary>
		/// A missing Animation or clip name is skipped. A normalizedTime of 0 leaves the clip's
		/// time unchanged. ClampForever clips and the disappear clip cross-fade over 0.3 seconds;
		/// others play at once.
		/// </summary>
		private void PlayAnimation(string animationClip, float normalizedTime = 0f)
		{
			if (animation != null) {
				var clip = animation[animationClip];
				if (clip != null) {
					// Set initial time
					if (normalizedTime != 0) {
						clip.normalizedTime = normalizedTime;
					}

					if (clip.clip.wrapMode == WrapMode.ClampForever || animationClip == buttonDisappear) {
						// loop stuff like press and overflowing
						animation.CrossFade(animationClip, fadeLength);
					}
					else {
						// stop loop stuff
						animation.Play(animationClip);
					}
				}
			}
		}
	}
}
