/*
 * Turns a horizontal drag on the object's collider into a Percent from 0 to 1 and rotates
 * RotationParent to match. A touch is captured when it presses on the collider and is followed
 * each frame until released. Its screen point is projected onto the plane at the slider's starting
 * depth and clamped to the limits.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class BurnSlider : SingleBehaviour<BurnSlider> {

	public float MinLimit = 0f;
	public float MaxLimit = 0f;
	public float RotLimit = 0f;
	public Transform RotationParent;

	[HideInInspector]
	public float Percent = 0f;

	float ColliderScale = 3f;

	BoxCollider coll = null;
	STTouch touch = null;
	float range = 0f;
	Camera mainCamera = null;
	float clickDist = 0f;
	float posX = 0f;
	float orgZ = 0f;
	float orgRotY = 0f;

	void Start () {
		coll = collider as BoxCollider;
		// Triples the collider so the touch target is larger than the handle.
		coll.size *= ColliderScale;

		Transform trans = transform;
		orgZ = trans.position.z;

		orgRotY = RotationParent.eulerAngles.y;

		mainCamera = SimplyTouch.Instance.MainCamera;

		// The limits become world x values using the transform's rotation and scale but not its
		// position.
		MinLimit = trans.localToWorldMatrix.MultiplyVector(new Vector3(MinLimit, 0f)).x;
		MaxLimit = trans.localToWorldMatrix.MultiplyVector(new Vector3(MaxLimit, 0f)).x;

		posX = MinLimit;

		range = MaxLimit - MinLimit;
		AudioManager.PreLoad("pullSlider");

		clickDist = 0f;

		updatePercent();

		SimplyTouch.Instance.OnTouch += OnTouch;
	}

	void updatePercent() {
		Percent = (posX - MinLimit) / range;
		// Percent 0 turns the parent by +RotLimit, 0.5 leaves it at its starting angle, and 1
		// turns it by −RotLimit.
		RotationParent.eulerAngles = new Vector3(0f, orgRotY + (1f - Percent * 2f) * RotLimit, 0f);
	}

	void OnTouch(List<STTouch> touches) {
		// While a touch is held no other touch is taken; the held touch is dropped on release or
		// forced release.
		if (touch != null) {
			if (touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease) {
				touch = null;
			}
			return;
		}

		foreach (STTouch t in touches) {
			if (t.State == STTouchState.Press) {
				Ray ray = mainCamera.ScreenPointToRay(t.Position);
				RaycastHit hitInfo;
				if (coll.Raycast(ray, out hitInfo, 100f)) {
					touch = t;
					return;
				}
			}
		}
	}
	
	void Update () {
		if (touch != null) {
			float oldPosX = posX;
			posX = GetPos(touch).x;
			if (posX < MinLimit) {
				posX = MinLimit;
			}
			if (posX > MaxLimit) {
				posX = MaxLimit;
			}

			float dist = oldPosX - posX;
			clickDist += dist > 0 ? dist : -dist;
			// Plays the slider sound once per 0.5 world units of travel, counting both directions.
			if (clickDist > 0.5f) {
				clickDist = 0f;
				AudioManager.Play("pullSlider", false);
			}

			updatePercent();
		}
	}

	Vector3 GetPos(STTouch touch) {
		Plane plane = new Plane(Vector3.forward, new Vector3(0f, 0f, orgZ));
		Ray ray = mainCamera.ScreenPointToRay(touch.Position);
		float distance;
		plane.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

}
