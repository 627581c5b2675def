/*
 * A logo element that hit-tests touch rays against its collider's box. It plays down, out, up and
 * idle clips as a touch presses it, leaves it and releases it. It holds at most one touch. Logo
 * starts it through OnTouchStart only while no touch is held, and polls Tick to end it.
 */
using System;
using Random = UnityEngine.Random;

using UnityEngine;

public class LogoInteractiveObject : MonoBehaviour
{
	public AnimationClip onTouchDownClip;
	public AnimationClip onTouchUpClip;
	public AnimationClip onTouchOutClip;
	public new BoxCollider collider;

	private Bounds _touchBounds;
	private Vector3 _centerLocalPos;
	
	private STTouch _touch;
	private bool _isOn = false;
	
	public AnimationClip idleClip;
	private Animation _animation;
	
	
	public void Awake()
	{
		_animation = GetComponent<Animation>();
		
		// The box is captured once and the collider is disabled. Afterwards only the box center
		// follows the transform; its size stays as measured here.
		_touchBounds = collider.bounds;
		_centerLocalPos = collider.transform.InverseTransformPoint(_touchBounds.center);
		collider.enabled = false;
	}

	public bool IsInterestedInTouchRay(Ray r, bool ignoreIfHasTouch = false)
	{
		_touchBounds.center = collider.transform.TransformPoint(_centerLocalPos);
		return (_touch == null || ignoreIfHasTouch) && _touchBounds.IntersectRay(r);
	}

	public void OnTouchStart(STTouch touch)
	{
		_touch = touch;
		_isOn = true;

		PlayAnimation(onTouchDownClip);
	}

	public void Tick()
	{
		// check touch end
		if (_touch != null && _touch.State == STTouchState.Release)
		{
			OnTouchEnd();
		}
	}

	public void PlayIdle()
	{
		PlayAnimation(idleClip);
	}

	public void OnTouchUpdate()
	{
		Ray r = _touch.ToRay();
		bool newOn = IsInterestedInTouchRay(r, true);

		if (newOn != _isOn)
		{
			PlayAnimation(newOn ? onTouchDownClip : onTouchOutClip);

			_isOn = newOn;
		}
	}

	public void OnTouchEnd()
	{
		if (_isOn)
		{
			PlayAnimation(onTouchUpClip);
		}
		
		// Queued so the up clip can finish before idle fades back in.
		PlayAnimation(idleClip, true, true);
		
		_isOn = false;
		_touch = null;
	}

	private void PlayAnimation(AnimationClip clip, bool crossFade = true, bool queued = false)
	{
		if (clip == null)
		{
			return;
		}
		
		if (crossFade)
		{
			if (queued)
				_animation.CrossFadeQueued(clip.name, 0.3f);
			else
				_animation.CrossFade(clip.name, 0.3f);
		}
		else
		{
			if (queued)
				_animation.PlayQueued(clip.name);
			else
				_animation.Play(clip.name);
		}
	}
}
