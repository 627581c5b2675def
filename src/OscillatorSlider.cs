/*
 * Runs a draggable slider knob that moves along world x between two limits and exposes its place
 * as Percent, from 0 to 1. A press whose ray hits the collider captures that touch and raises
 * OnOscillatorSlider; a release clears it. While a touch is held, Update projects it onto the
 * knob's plane, clamps x to the limits and moves the knob. It plays a pull sound after each 0.5
 * units of travel in either direction. SetPercent and MovePercent place the knob from code, and
 * Unactivate drops the held touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class OscillatorSlider : SingleBehaviour<OscillatorSlider> {
	[HideInInspector]
	public float Percent = 0;
	public float MinLimit = 0;
	public float MaxLimit;
	public BoxCollider coll;
	const float ColliderScale = 2;
	STTouch touch;
	float range;
	Camera mainCamera;
	float clickDist;
	float posX;
	
	Vector3 orgPos;
	Transform trans;
	void Start() {
		coll.size*= ColliderScale;
		trans = transform;
		orgPos = trans.position;
		mainCamera = SimplyTouch.Instance.MainCamera;
		// The limits are set as local x offsets and turned into world x here, so from now on every
		// position and range is in world units.
		MinLimit = trans.localToWorldMatrix.MultiplyPoint(new Vector3(MinLimit, 0)).x;
		MaxLimit = trans.localToWorldMatrix.MultiplyPoint(new Vector3(MaxLimit, 0)).x;
		posX = MinLimit;
		range = MaxLimit-MinLimit;
		AudioManager.PreLoad("pullOscillatorSlider");

		clickDist = 0;

		UpdatePercent();
		SimplyTouch.Instance.OnTouch+= OnTouch;
	}
	void UpdatePercent() {
		// Example: limits 2 and 6 with posX 3 give Percent (3-2)/4 = 0.25, and the knob is put
		// back at x 3.
		Percent = (posX-MinLimit)/range;
		Vector3 pos = orgPos;
		pos.x = MinLimit + (range*Percent);
		trans.position = pos;
	}
	void OnTouch(List<STTouch> touches) {
		if(touch != null ) {
			if(touch.State == STTouchState.Release
				||  touch.State == STTouchState.ForceRelease ) {
				touch = null;
			}
		} else {
			foreach(STTouch t in touches) {
				if(t.State == STTouchState.Press ) {
					Ray ray = mainCamera.ScreenPointToRay(t.Position);
					RaycastHit hit;
					if(coll.Raycast(ray, out hit, 100.0f)) {
						touch = t;
						if(OnOscillatorSlider != null) {
							OnOscillatorSlider();
						}
						break;
					}
				}
			}
		}
	}
	void Update() {
		if(touch != null) {
			float lastPos = posX;
			posX = GetPos(touch).x;
			if(posX<MinLimit)
				posX = MinLimit;
			if(posX>MaxLimit)
				posX = MaxLimit;
			// Movement is summed as an absolute distance, so dragging back and forth still adds up
			// toward the next sound.
			float clickMod = (lastPos-posX);
			clickDist+= (clickMod>0? clickMod : -clickMod);
			if(clickDist > 0.5f) {
				clickDist = 0;
				AudioManager.Play("pullOscillatorSlider", false);
			}
			UpdatePercent();
		}
	}
	Vector3 GetPos(STTouch touch) {
		Plane plane = new Plane(Vector3.forward, orgPos );
		Ray ray = mainCamera.ScreenPointToRay(touch.Position);
		float enter;
		plane.Raycast(ray, out enter);
		return ray.GetPoint(enter);
	}
	public void SetPercent(float p) {
		posX = MinLimit + (range*p);
		UpdatePercent();
	}

	public void MovePercent(float p) {
		// Moves Percent toward p by at most 10 per second of frame time, so it must be called each
		// frame to glide there.
		posX = MinLimit + (range*Mathf.MoveTowards(Percent, p, 10*Time.deltaTime));
		UpdatePercent();
	}
	public void Unactivate() {
		if(touch!=null) {
			touch = null;
		}
	}
	public delegate void OscillatorSliderDelegate();
	public event OscillatorSliderDelegate OnOscillatorSlider;
}
