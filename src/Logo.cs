/*
 * Plays the logo's intro; once it has finished, starts every LogoInteractiveObject child idling
 * and routes new presses to them. Touches are handled at the lowest priority and ignored until
 * idling. A press claimed by an object is marked Used.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class Logo : SingleBehaviour<Logo>
{
	private const string _introAnim = "LogoIntro";
	private const string _bumpAnim = "LogoBump";

	public Animation animation;

	private bool _isIdling;

	private LogoInteractiveObject[] _interactiveObjects;

	public void Show()
	{
		animation.Play(_introAnim);
	}

	public void Bump()
	{
		animation.Play(_bumpAnim);
	}

	public void Start()
	{
		_interactiveObjects = GetComponentsInChildren<LogoInteractiveObject>();
		SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, TouchPriority.Lowest);
	}

	public void Update()
	{
		// Runs once. If Show was never called, the intro isn't playing, so idling begins on the
		// first frame.
		if (!_isIdling && !animation.IsPlaying(_introAnim))
		{
			_isIdling = true;
			for (int i = 0; i < _interactiveObjects.Length; i++)
			{
				_interactiveObjects[i].PlayIdle();
			}
		}
	}

	private void OnTouch(System.Collections.Generic.List<STTouch> touches)
	{
		if (_isIdling)
		{
			// check new touched
			for (int i = 0; i < touches.Count; i++)
			{
				STTouch touch = touches[i];
				if (!touch.Used && touch.State == STTouchState.Press)
				{
					// check hit
					LogoInteractiveObject o = TouchToInterestedObject(touch);
					if (o != null)
					{
						touch.Used = true;
						o.OnTouchStart(touch);
					}
				}
			}
			
			// check others behaviors
			for (int i = 0; i < _interactiveObjects.Length; i++)
			{
				_interactiveObjects[i].Tick();
			}
		}
	}

	private LogoInteractiveObject TouchToInterestedObject(STTouch touch)
	{
		Ray r = touch.ToRay();
		for (int i = 0; i < _interactiveObjects.Length; i++)
		{
			LogoInteractiveObject o = _interactiveObjects[i];
			if (o.IsInterestedInTouchRay(r))
			{
				return o;
			}
		}

		return null;
	}
}
