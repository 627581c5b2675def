/*
 * Runs a draggable freeze nozzle. A press that hits its box collider is captured, and the nozzle
 * then follows that touch while keeping the original grab offset. While held it is marked on,
 * emits snow and turns its joint by the direction from the blob. When released it drifts back to
 * its start position and stops emitting. Every frame the target position is clamped inside Area's
 * bounds and kept at least 10 units above the blob.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FrezzNozzle : SingleBehaviour<FrezzNozzle> {

	STTouch touch;
	BoxCollider coll;

	public ParticleSystem[] SnowParticleSystems;

	Transform trans;
	Vector3 touchPos;
	Vector3 touchOffset;

	public Transform NozzelJoint;

	public Vector3 introOffsetForSway;

	Vector3 orgPos;

	[HideInInspector]
	public bool IsOn = false;

	BlobController bc;
	Transform bct;

	public Transform Area;
	Vector3 areaMin;
	Vector3 areaMax;


	void Start () {
		SimplyTouch.Instance.OnTouch += OnTouch;
		
		coll = collider as BoxCollider;

		trans = transform;

		orgPos = touchPos = trans.position;

		bc = SingleBehaviour<BlobController>.Instance;
		bct = bc.transform;

		// The bounds are Area's collider size centred on Area's position, not on the collider's
		// own centre.
		areaMin = Area.position - Area.collider.bounds.size * 0.5f;
		areaMax = Area.position + Area.collider.bounds.size * 0.5f;

		StartCoroutine(SetSwayPositionLate());
	}

	IEnumerator SetSwayPositionLate () {
		yield return new WaitForEndOfFrame();
	    // The offset is applied after orgPos was stored, so the nozzle starts displaced and eases
	    // back to orgPos.
	    trans.position += this.introOffsetForSway;
	}

	void OnTouch(List<STTouch> touches) {
		if (touch != null) {
			if (touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease) {
				touch = null;
			}
			else {
				touchPos = touch.ScreenPositionAtDepthOnPlane(trans.position.z, null) - touchOffset;			
			}

		} else {
			foreach (STTouch t in touches) {
				
				if (t.State == STTouchState.Press) {
					Ray ray = t.ToRay();


					RaycastHit hit;
					if (coll.Raycast(ray, out hit, 100.0F)) {
						touch = t;
						// The offset between the touch point and the nozzle is stored and the
						// target is set to the current position, so grabbing causes no jump.
						touchPos = touch.ScreenPositionAtDepthOnPlane(trans.position.z, null);
						touchOffset = touchPos - trans.position;
						touchPos = trans.position;
						break;
					}
				}
				
			}
		}
	}

	void LateUpdate () {

		Vector3 pos = trans.position;
		Vector3 tarPos;
		float nozzleRot = 0;
		float f = 0;
		if (touch != null) {
			// A held nozzle chases the touch at gain 10, while a released one returns at gain 2.
			f = 10;
			tarPos = touchPos;
			Vector3 bcpos = bct.position;
			Vector2 dir = pos - bcpos;
			// Converts the angle of the blob-to-nozzle direction from Vec2.Angle to degrees,
			// negates it and adds 90.
			nozzleRot = Vec2.Angle(dir) * -Mathf.Rad2Deg + 90f;

			IsOn = true;

			foreach (ParticleSystem ps in SnowParticleSystems)
				ps.enableEmission = true;
 
		} else {
			f = 2;
			tarPos = orgPos;

			IsOn = false;

			foreach (ParticleSystem ps in SnowParticleSystems)
				ps.enableEmission = false;
		}

		if (tarPos.y < areaMin.y) {
			tarPos.y = areaMin.y;
		}
		// The blob floor is checked after areaMin, so it overrides the area minimum. areaMax is
		// checked last, so it overrides both.
		if (tarPos.y < bct.position.y + 10) {
			tarPos.y = bct.position.y + 10;
		}
		if (tarPos.y > areaMax.y) {
			tarPos.y = areaMax.y;
		}
		if (tarPos.x < areaMin.x) {
			tarPos.x = areaMin.x;
		}
		if (tarPos.x > areaMax.x) {
			tarPos.x = areaMax.x;
		}

		// Moves a fraction of the remaining gap each frame. At 60 fps with f = 10, that is about a
		// sixth of the gap per frame.
		pos += (tarPos - pos) * f * Time.deltaTime;

		trans.position = pos;

		Vector3 rot = NozzelJoint.eulerAngles;
		rot.z = Mathf.LerpAngle(rot.z, nozzleRot, 10 * Time.deltaTime);
		NozzelJoint.eulerAngles = rot;
	}
}
