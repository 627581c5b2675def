/*
 * Animates a set of eyes and their lids: the eyes wander in random idle directions, turn toward
 * the first touch and keep looking there for a while after release, and the lids blink on a
 * randomized timer. OnTouch is registered in Start and records the touch. It also schedules a
 * blink, and Update holds off following until that blink starts. Each frame Update moves every eye
 * a fraction of the way to its target and eases the lid scales. All targets are measured from the
 * rest pose captured in Start. Surprise switches this into a long, wide-eyed stare.
 */
using System;
using Object = UnityEngine.Object;

using UnityEngine;
using Random = UnityEngine.Random;

namespace GalleRex
{
	public class TitleEyeController : MultiBehaviour<TitleEyeController>
	{
		private const float EYE_RADIUS = 0.15f;
		private const float EYE_FOLLOW_TOUCH_RADIUS = 0.1f;
		
		public Camera targetCamera;
		public float eyeFollowTouchSpeed = 1f;
		public float eyeIdleDirectionSpeed = 1f;
		public float eyeIdleChangeDirectionIntervalFactor = 1f;
		
		public float eyeBlinkDurationFactor = 1f;
		public float eyeBlinkIntervalFactor = 1f;
		public Transform[] eyes;

		public Transform[] lowerLids;
		public Transform[] upperLids;

		public bool isSleepy;
		
		public AnimationCurve startFollowTouchSpeedCurve;
		
		/// <summary>
		/// Rest pose from Start: the world positions are what the touch direction is measured from,
		/// and the local positions are the base that offsets are added to.
		/// </summary>
		private Vector3[] _orgEyesPos;
		private Vector3[] _orgEyesLocalPos;
		
		private Vector3[] _lowerOrgPos;
		
		private Vector3[] _upperOrgPos;
		
		private Vector3[] _lowerOrgScale;
		
		private Vector3[] _upperOrgScale;

		private STTouch _touch;
		private float _touchTimer;
		private Vector3 _touchPos;
		private bool _isTouchReactionPending;
		private Vector3 _touchTarget;
		private float _touchFollowStartTime;
		
		private float _eyeDirTimer;
		private Vector3 _eyeDir;

		private bool _isBlinking;
		private float _blinkTimer;
		private float _blinkSpeed;
		private float _lastBlinkTime;

		private bool _isSurprised;
		/// <summary>
		/// Per-instance factor in the range 0.8 to 1.2. It scales both the linger time after
		/// release and the blink length, so separate instances drift out of step.
		/// </summary>
		private float _random;
		private int _blinkPendingCount;
		
		private void Start()
		{
			SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, TouchPriority.Highest);
			
			// setup eyes
			_orgEyesPos = new Vector3[eyes.Length];
			_orgEyesLocalPos = new Vector3[eyes.Length];
			for (int i = 0; i < eyes.Length; i++)
			{
				var eye = eyes[i];
				_orgEyesPos[i] = eye.position;
				_orgEyesLocalPos[i] = eye.localPosition;
			}

			_lowerOrgPos = new Vector3[lowerLids.Length];
			_lowerOrgScale = new Vector3[lowerLids.Length];
			for (int i = 0; i < lowerLids.Length; i++)
			{
				var lid = lowerLids[i];
				_lowerOrgPos[i] = lid.localPosition;

				_lowerOrgScale[i] = lid.localScale;
			}

			_upperOrgPos = new Vector3[upperLids.Length];
			_upperOrgScale = new Vector3[upperLids.Length];
			for (int i = 0; i < upperLids.Length; i++)
			{
				var lid = upperLids[i];
				_upperOrgPos[i] = lid.localPosition;
				_upperOrgScale[i] = lid.localScale;
			}

			_random = UnityEngine.Random.Range(0.8f, 1.2f);
		}

		private void OnTouch(System.Collections.Generic.List<STTouch> touches)
		{
			if (_touch == null)
			{
				// check blink time
				if (Time.time - _lastBlinkTime > 0.5f)
				{
					_blinkTimer = Random.Range(-0.1f, 0.05f);
					_blinkPendingCount = 1;
				}
				else
				{
					_blinkPendingCount = 0;
				}

				// start following
				_isTouchReactionPending = true;
				for (int i = 0; i < touches.Count; i++) {
					var t = touches[i];
					_touch = t;
					_touchTarget = _touch.WorldPositionAtZ(0, targetCamera);
					break;
				}
			}
			else
			{
				// update touch
				if (_blinkPendingCount <= 0)
					_touchPos = Vector3.Lerp(_touchPos, _touch.WorldPositionAtZ(0, targetCamera), Time.deltaTime * 10f);
				
				if (_touch.State == STTouchState.Release || _touch.State == STTouchState.ForceRelease)
				{
					// stop following
					_touch = null;
				}
			}
		}

		private void Update()
		{
			if (_touch != null || _isTouchReactionPending)
			{
				// While a touch is held, the linger timer is kept topped up at 1.2 × _random (0.96
				// to 1.44 s), so it only counts down after release. When surprised, the timer set
				// by Surprise is left alone.
				if (_blinkPendingCount <= 0 || _isSurprised)
				{
					// start
					if (!_isSurprised)
						_touchTimer = 1.2f * _random;
					
					// init
					if (_isTouchReactionPending)
					{
						_touchFollowStartTime = Time.time;
						_isTouchReactionPending = false;
						_touchPos = _touchTarget;
					}
				}
			}
			else
			{
				// timer
				_touchTimer -= Time.deltaTime;
			}
			
			if (_touchTimer >= 0f)
			{
				// follow touch
				var speed = Time.deltaTime * 15f * eyeFollowTouchSpeed * startFollowTouchSpeedCurve.Evaluate(Time.time - _touchFollowStartTime);
				if (_isSurprised)
				{
					// follow faster when surprised
					speed *= 2f;
				}
				
				for (int j = 0; j < eyes.Length; j++)
				{
					var eye = eyes[j];
					// direction towards eye from the touch position
					var p = eye.TransformDirection(_touchPos - _orgEyesPos[j]);
					p.z = 0f;
					var lp = Vector3.ClampMagnitude(p, EYE_FOLLOW_TOUCH_RADIUS);
					if (isSleepy && lp.y > 0)
					{
						// disable up
						lp.y = 0;
					}
					var v = eye.localPosition;
					
					lp.z = 0f;
					var targetPos = _orgEyesLocalPos[j] + lp;
					targetPos = Vector3.ClampMagnitude(targetPos, EYE_RADIUS);
					
					v += (targetPos - v) * speed;
					eye.localPosition = v;
				}
			}
			else
			{
				_eyeDirTimer -= Time.deltaTime;
				if (_eyeDirTimer <= 0)
				{
					// Every 0.4 to 2 s (times the factor) a new direction is picked on a circle of
					// radius EYE_RADIUS. Sleepy eyes lose the upward part.
					_eyeDirTimer = Random.RandomRange(0.4f, 2f) * eyeIdleChangeDirectionIntervalFactor;
					
					// set random dir
					var angle = Random.RandomRange(0, Mathf.PI * 2);
					_eyeDir = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * EYE_RADIUS;

					if (isSleepy && _eyeDir.y > 0)
					{
						// disable up
						_eyeDir.y = 0;
					}
				}
				
				// move eyes to idle pos/rotate
				for (int j = 0; j < eyes.Length; j++)
				{
					var eye = eyes[j];
					var ls = eye.localPosition;
					
					ls += ((_orgEyesLocalPos[j] + _eyeDir) - ls) * 0.1f * eyeIdleDirectionSpeed;
					ls = Vector3.ClampMagnitude(ls, EYE_RADIUS);
					
					eye.localPosition = ls;
				}
			}

			// blink timer
			_blinkTimer -= Time.deltaTime;
			if (_blinkTimer <= 0)
			{
				// The timer alternates between two phases. When the lids close, it holds them for
				// 0.12 × _random × the duration factor. When they open, it waits 1.8 to 5 s before
				// the next blink.
				_blinkTimer = _isBlinking ? Random.RandomRange(1.8f, 5f) * eyeBlinkIntervalFactor : 0.12f * _random * eyeBlinkDurationFactor;
				if (_isBlinking)
				{
					_blinkSpeed *= 1.2f;
				}
				else
				{
					_blinkPendingCount--;	// also when surprised
					
					// Shorter blinks close faster. With _random at 0.8 the timer is 0.096, giving
					// Lerp(1.5, 1, 0.8) = 1.1. At 0.12 or more the speed is 1, and reopening runs
					// 1.2 times as fast.
					_blinkSpeed = Mathf.Lerp(1.5f, 1f, _blinkTimer / 0.12f);
				}
				_isBlinking = !_isBlinking;
				
				if (_isBlinking)
				{
					_lastBlinkTime = Time.time;
				}
			}

			var blinkSpeed = Time.deltaTime * 20f * _blinkSpeed;
			
			if (_isSurprised)
			{
				blinkSpeed *= 2f;
			}

			for (int j = 0; j < lowerLids.Length; j++)
			{
				var lowerLid = lowerLids[j];

				var ls = lowerLid.localScale;
				var v = (_isBlinking ? 1f : _lowerOrgScale[j].y);
				ls.y = Mathf.Lerp(ls.y, v, blinkSpeed);

				lowerLid.localScale = ls;
			}

			// Sleepy upper lids stay as posed unless surprised. When surprised, they open to a
			// scale of 0 instead of the rest scale.
			if (!isSleepy || (isSleepy && _isSurprised))
			{
				for (int j = 0; j < upperLids.Length; j++)
				{
					var upperLid = upperLids[j];

					var ls = upperLid.localScale;
					var v = (_isBlinking ? 1f : ((isSleepy && _isSurprised) ? 0f : _upperOrgScale[j].y));
					ls.y = Mathf.Lerp(ls.y, v, blinkSpeed);

					upperLid.localScale = ls;
				}
			}
		}

		public void Surprise()
		{
			_isSurprised = true;
			_isBlinking = false;
			// The large timers keep the eyes on the last aim point with no blink for about 1000 s.
			// Removing the delegate stops OnTouch from updating that point.
			_blinkTimer = 1000f;
			_touchTimer = 1000f;
			SimplyTouch.Instance.RemovePriorityTouchDelegate(OnTouch);
		}
	}
}
