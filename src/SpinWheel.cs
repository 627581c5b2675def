/*
 * Runs a touch-spun wheel driven by a Box2D body. A touch whose ray hits the sphere collider is
 * captured. Each FixedUpdate, the change in its angle around the wheel's centre adds to
 * AnglureVelocity, and a finger that is held still or drags against the spin for long enough
 * brakes the wheel and shows a particle emitter. Speed up to maxPhysicsVelocity drives the body
 * itself. The rest builds up in ExtraRotation, which turns BlobHolder and the world gravity.
 * SmallSpinWheel, SpinStrap and SpinEffect read TotalRotation, Percent and AnglureVelocity.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (SphereCollider))]
[RequireComponent(typeof (B2DBody))]
public class SpinWheel : SingleBehaviour<SpinWheel> {

	public float MaxVelocity = 22;
	float maxPhysicsVelocity = 3;
	B2DBody body;

	SphereCollider coll;
	STTouch touch;
	Transform trans;
	public Transform BlobHolder;
	public Transform FingerEmitter;
	ParticleSystem fingerEmitterPS;
	float lastAngle;
	public float AnglureVelocity;
	public float TotalRotation;
	public float Percent;
	
	float physicsVelocity;
	float extraVelocity;
	float ExtraRotation;
	BlobController bc;

	Vector3 orgGravity;

	float fingerFriction = 0.35f;
	int breakBuffer;
	float introGeneralFriction = 0.003f;
	float actualGeneralFriction = 0.01f;
	float generalFriction;
	Vector3 lastTouchPos;
	[HideInInspector]
	public bool isBreaking;

	void Start() {
		body = GetComponent<B2DBody>();
		coll = collider as SphereCollider;
		trans = transform;
		orgGravity = B2DWorld.Instance.Gravity;
		
		SimplyTouch.Instance.OnTouch+= OnTouch;
		fingerEmitterPS = FingerEmitter.GetComponentInChildren<ParticleSystem>();
		// Friction stays at the low intro value until the first touch, then switches to
		// actualGeneralFriction and is never set back.
		generalFriction = introGeneralFriction;
	}
	void OnTouch(List<STTouch> touches) {
		if(touch != null ) {
			if(touch.State == STTouchState.Release
				||  touch.State == STTouchState.ForceRelease ) {
				touch = null;
			}
		} else {
			foreach(STTouch t in touches) {
				if(t.State != STTouchState.Release
					&&  t.State != STTouchState.ForceRelease ) {
					Ray ray = t.ToRay();
					RaycastHit hit;
					if(coll.Raycast(ray, out hit, 100.0f)) {
						touch = t;
						// Seeds lastAngle so the first step measures no jump from the grab point.
						lastAngle = GetTouchAngle();
						break;
					}
				}
			}
		}
	}
	float GetTouchAngle() {
		lastTouchPos = touch.ScreenPositionAtDepthOnPlane(trans.position.z, null);
		Vector2 diff = trans.position-lastTouchPos;
		diff.x =-diff.x;
		return Vec2.Angle(diff)*Mathf.Rad2Deg;
	}
	void FixedUpdate() {
		fingerEmitterPS.enableEmission = false;
		isBreaking = false;
		if(touch != null) {
			generalFriction = actualGeneralFriction;
			float angle = GetTouchAngle();
			// DeltaAngle gives the shortest signed step, so going from 350 to 10 degrees yields
			// +20, not -340.
			float diff = Mathf.DeltaAngle(lastAngle, angle);
			lastAngle = angle;
			// A step with no drag, or with diff the same sign as the velocity (which pushes
			// against it), counts toward braking; any other step resets the count.
			if(diff == 0 || (diff <0) == (AnglureVelocity<0) ) {
				breakBuffer++;
				if(breakBuffer > 10) {
					Ray ray = touch.ToRay();
					RaycastHit hit;
					// Braking only happens while the finger is still over the wheel.
					if(coll.Raycast(ray, out hit, 100.0f)) {
						ApplyFriction();
						if(AnglureVelocity != 0) {
							isBreaking = true;
							fingerEmitterPS.enableEmission = true;
							// Example: at half of MaxVelocity the rate is 0.5^2.5 × 100, about
							// 17.7 particles per second.
							fingerEmitterPS.emissionRate = Mathf.Pow(Mathf.Abs(AnglureVelocity/MaxVelocity), 2.5f)*100;
							
							Vector3 pos = FingerEmitter.position;
							pos.x = lastTouchPos.x;
							pos.y = lastTouchPos.y;
							FingerEmitter.position = pos;
							
							Vector3 dir = trans.position;
							dir.z = pos.z;
							FingerEmitter.LookAt(dir);
							
							Vector3 rot = FingerEmitter.eulerAngles;
							rot.x+= AnglureVelocity>0 && angle <180? 90 : -90;
							FingerEmitter.eulerAngles = rot;
						}
					}
				}
			} else {
				breakBuffer = 0;
			}
			if(diff != 0) {
				// Drag changes velocity by 0.03 per degree with the opposite sign; a +10 degree
				// step adds -0.3.
				AnglureVelocity+= diff*-0.03f;
			}
			AnglureVelocity = Mathf.Clamp(AnglureVelocity, -MaxVelocity, MaxVelocity);
		}
		UpdateVelocitys();
		ExtraRotation+= extraVelocity*Time.fixedDeltaTime;
		Vector3 angles = trans.eulerAngles;
		// The body's angle and ExtraRotation are in radians and are turned into degrees with the
		// sign flipped.
		angles.z = TotalRotation = (NativeBox2D.API.GetAngle(body.body) + ExtraRotation) * -Mathf.Rad2Deg;
		trans.eulerAngles = angles;
		angles.x = angles.y = 0;
		angles.z = ExtraRotation*Mathf.Rad2Deg;
		BlobHolder.eulerAngles = angles;

		// Rotates the original gravity by the extra rotation and writes it to both the wrapper and
		// the native world, so gravity turns along with the extra spin.
		Vector2 gravity = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,0,ExtraRotation * -Mathf.Rad2Deg), Vector3.one) * (Vector4)orgGravity;
		B2DWorld.Instance.Gravity = gravity;
		NativeBox2D.API.SetGravity(B2DWorld.Instance.World, gravity);
	}
	void UpdateVelocitys() {
		// A speed within one friction step stops, instead of flipping sign.
		if(Mathf.Abs(AnglureVelocity) > generalFriction) {
			AnglureVelocity-= AnglureVelocity>0? generalFriction : -generalFriction;
		} else {
			AnglureVelocity = 0;
		}
		if((AnglureVelocity>0 && AnglureVelocity < 0.0001f) || (AnglureVelocity<0 && AnglureVelocity > -0.0001f) ) {
			AnglureVelocity = 0;
		}
		// Example: a velocity of 5 gives the body 3 and extraVelocity 2; -5 gives -3 and -2.
		if(AnglureVelocity>=0) {
			physicsVelocity = AnglureVelocity < maxPhysicsVelocity ? AnglureVelocity : maxPhysicsVelocity;
			extraVelocity = Mathf.Max(AnglureVelocity-maxPhysicsVelocity, 0);
		} else {
			physicsVelocity = AnglureVelocity < -maxPhysicsVelocity ? -maxPhysicsVelocity : AnglureVelocity;
			extraVelocity = Mathf.Min(AnglureVelocity+maxPhysicsVelocity, 0);
		}
		NativeBox2D.API.SetAngularVelocity(body.body, physicsVelocity);
		Percent = Mathf.Abs(AnglureVelocity/MaxVelocity);
	}

	/// <summary>
	/// Finger braking takes 0.35 per step toward zero, and any speed left below 0.35 in size is
	/// zeroed.
	/// </summary>
	void ApplyFriction() {
		if(AnglureVelocity!=0) {
			AnglureVelocity-= AnglureVelocity>0? fingerFriction : -fingerFriction;
		}
		if((AnglureVelocity>0 && AnglureVelocity < fingerFriction) || (AnglureVelocity<0 && AnglureVelocity > -fingerFriction) ) {
			AnglureVelocity = 0;
		}
	}
}
