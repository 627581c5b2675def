/*
 * Builds and drives a soft-body blob in a native Box2D world. It has a dense center body, a sensor
 * body, and a closed ring of circle bodies. Each ring body is tied to the center by a distance
 * joint and to its neighbor by a limited revolute joint. BuildBlob must run before FixedUpdate,
 * which each step reads positions, stiffens the center joints of fast-moving bones, turns the
 * center back upright and moves the sensor to the ring's mean. Ring bones can stick to other
 * bodies through short distance joints that are created or released one fixed step late, and
 * UpdateSticky breaks them under load.
 */
using UnityEngine;
using System.Collections;
using System;
using NativeBox2D;
using System.Collections.Generic;

public class B2DBlob : AB2DBlob
{
	public float StickyLifeTime;
	public float StickyStrength;
	/// <summary>
	/// One entry per ring bone, in shapePath order; index i matches centerJoints[i] and
	/// pairJoints[i].
	/// </summary>
	private B2BlobBone[] blobBones;
	private B2BlobBone centerBolbBone;
	private B2BlobBone triggerBolbBone;
	private IntPtr[] centerJoints;
	/// <summary>
	/// pairJoints[i] links bone i to bone i-1, and entry 0 links bone 0 to the last bone, closing
	/// the ring.
	/// </summary>
	private IntPtr[] pairJoints;
	/// <summary>
	/// Zero while no drag is active; FixedUpdate and StopDrag test it before use.
	/// </summary>
	private IntPtr mouseJoint;
	public float FaceAngle;

	public LayerMask CoreCatogoryBits = 1;
	public LayerMask BoneMaskBits = -1;
	public LayerMask BoneCatogoryBits = 1;
	public LayerMask ToyShieldCatogoryBits = 1;
	public LayerMask ToyShieldMaskBits = -1;
	public LayerMask ToyShield2CatogoryBits = 1;
	public LayerMask ToyShield2MaskBits = -1;

	public B2BlobBone[] BlobBones {
		get {
			return blobBones;
		}
	}

	private int BoneCount;
	private float Core;
	public void BuildBlob(BlobDescription bd, Vector2[] shapePath, Vector3 spawnPos)
	{
		// shapePath must hold at least bd.Edges points. The smaller side sizes the core (min *
		// Core), the two shield shapes (min * 1.5 and min) and the sensor (min).
		float min = Mathf.Min(bd.Width, bd.Height);
		BoneCount = bd.Edges;
		Core = bd.Core;
		Vector3 pos = spawnPos;

		blobBones = new B2BlobBone[BoneCount];
		centerJoints = new IntPtr[BoneCount];
		pairJoints = new IntPtr[BoneCount];

		// The center bone is created first because CreateCircleBody reads centerBolbBone.SpawnPos
		// to set each ring bone's SpawnDir.
		centerBolbBone = new B2BlobBone ();
		centerBolbBone.DensityScale = Core;
		CreateCircleBody (centerBolbBone, pos.x, pos.y, min * Core, MaxDensity * centerBolbBone.DensityScale, false, true);
		// The near-zero density keeps these two filter shapes from adding real mass, and group -2
		// keeps them from colliding with each other.
		ShapeDef centerShapeDef = new ShapeDef (0.0001f);
		centerShapeDef.groupIndex = -2;
		centerShapeDef.catogoryBits = ToyShieldCatogoryBits;
		centerShapeDef.maskBits = ToyShieldMaskBits;
		API.AddCircleShape (centerBolbBone.Body, min * 1.5f, centerShapeDef);
		centerShapeDef.catogoryBits = ToyShield2CatogoryBits;
		centerShapeDef.maskBits = ToyShield2MaskBits;
		API.AddCircleShape (centerBolbBone.Body, min, centerShapeDef);

		triggerBolbBone = new B2BlobBone ();
		CreateTriggerBody (triggerBolbBone, pos.x, pos.y, min);

		B2BlobBone prev = null;
		int e = BoneCount - 1;
		for (int i = 0; i <= e; i++) {
			Vector2 shapePoint = shapePath [i];
			Vector2 prevShapePoint = i == 0 ? shapePath [e] : shapePath [i - 1];
			Vector2 nextShapePoint = i == e ? shapePath [0] : shapePath [i + 1];
			// Radius is 0.2 times the summed distances to both neighbors, floored at 0.2;
			// neighbors 1 and 1.5 away give 0.5, so density is MaxDensity * 0.5 and larger bones
			// are lighter per area.
			float boneSize = Mathf.Max (((shapePoint - nextShapePoint).magnitude + (shapePoint - prevShapePoint).magnitude) * 0.2f, 0.2f);
			B2BlobBone bone;
			blobBones [i] = bone = new B2BlobBone ();
			bone.DensityScale = 1 - boneSize;
			CreateCircleBody (bone, pos.x + shapePoint.x, pos.y + shapePoint.y, boneSize, MaxDensity * (1 - boneSize), true);
			centerJoints [i] = CreateJoint (centerBolbBone.Body, bone.Body, shapePoint * Core);
			if (prev != null)
				pairJoints [i] = CreatePairJoint (bone, prev);
			prev = bone;
		}
		// The loop skipped i == 0 because prev was still null; this joins bone 0 to the last bone.
		pairJoints [0] = CreatePairJoint (blobBones [0], prev);
	}

	private void OnDestroy ()
	{
		DestroyBlob ();
	}

	public override Vector3 DestroyBlob ()
	{
		// DestroyBlob nulls centerBolbBone below, so a second call, such as the one from
		// OnDestroy, returns zero.
		if (centerBolbBone == null)
			return Vector3.zero;
		Vector2 lastPos = default(Vector2);
		// The mouse joint is destroyed before the bodies it links. Once the world is freed, they
		// went with it, and only the handles are cleared.
		if (mouseJoint != IntPtr.Zero) {
			if (B2DWorld.Instance.World != IntPtr.Zero)
				API.DestroyJoint (B2DWorld.Instance.World, mouseJoint);
			mouseJoint = IntPtr.Zero;
		}
		foreach (B2BlobBone item in blobBones)
			item.Destroy ();
		// The center position is read before its body is freed and becomes the return value; it
		// stays zero once the world is gone.
		if (B2DWorld.Instance.World != IntPtr.Zero)
			API.GetPosition (centerBolbBone.Body, out lastPos);
		centerBolbBone.Destroy ();
		triggerBolbBone.Destroy ();
		blobBones = null;
		centerBolbBone = null;
		centerJoints = null;
		pairJoints = null;
		return lastPos;
	}

	/// <summary>
	/// Ring bones get group -1, so they never collide with each other, plus the bone category and
	/// mask, while the center gets only the core category. SpawnDir points from this body's spawn
	/// point to the center's, and SpawnRad is its angle in radians; FixedUpdate compares both
	/// against the current direction.
	/// </summary>
	void CreateCircleBody (B2BlobBone bone, float x, float y, float radius, float density, bool nonCollide, bool bullet = false)
	{
		BodyDef bd = new BodyDef (NativeBox2D.BodyType.DYNAMIC_BODY);
		bd.position = new Vector2 (x, y);
		bd.bullet = bullet;
		bd.fixedRotation = false;
		bd.userData = CollisionTag.Blob;

		ShapeDef shapeDef = new ShapeDef (density);
		shapeDef.friction = Friction;
		shapeDef.restitution = Restitution;

		if (nonCollide) {
			shapeDef.groupIndex = -1;
			shapeDef.catogoryBits = BoneCatogoryBits;
			shapeDef.maskBits = BoneMaskBits;
		} else {
			shapeDef.catogoryBits = CoreCatogoryBits;
		}
		bone.Radius = radius;
		bone.Body = API.CreateBody (B2DWorld.Instance.World, bd);
		bone.Fixture = API.AddCircleShape (bone.Body, radius, shapeDef);
		bone.SpawnPos = new Vector2 (x, y);
		bone.SpawnDir = centerBolbBone.SpawnPos - bone.SpawnPos;
		bone.SpawnRad = Mathf.Atan2 (bone.SpawnDir.y, bone.SpawnDir.x);
	}

	/// <summary>
	/// The sensor has no gravity and no rotation, and FixedUpdate overwrites its transform each
	/// step with the ring's mean position.
	/// </summary>
	void CreateTriggerBody (B2BlobBone bone, float x, float y, float radius)
	{
		BodyDef bd = new BodyDef (NativeBox2D.BodyType.DYNAMIC_BODY);
		bd.position = new Vector2 (x, y);
		bd.bullet = false;
		bd.fixedRotation = true;
		bd.userData = CollisionTag.BlobTrigger;
		bd.gravityScale = 0;

		ShapeDef shapeDef = new ShapeDef (1);
		shapeDef.friction = Friction;
		shapeDef.restitution = Restitution;
		shapeDef.sensor = true;

		bone.Radius = radius;
		bone.Body = API.CreateBody (B2DWorld.Instance.World, bd);
		bone.Fixture = API.AddCircleShape (bone.Body, radius, shapeDef);
		bone.SpawnPos = new Vector2 (x, y);
	}

	/// <summary>
	/// Hinges the two bones at bone1's spawn point and limits their relative turn to within 0.2 rad
	/// either side of the starting angle.
	/// </summary>
	IntPtr CreatePairJoint (B2BlobBone bone1, B2BlobBone bone2)
	{
		var revoluteJointDef = new RevoluteJointDef (bone1.Body, bone2.Body);
		Vector2 point = bone1.SpawnPos;
		revoluteJointDef.Initialize (bone1.Body, bone2.Body, point);

		revoluteJointDef.referenceAngle = 0;
		revoluteJointDef.enableLimit = true;
		revoluteJointDef.lowerAngle = -0.2f;
		revoluteJointDef.upperAngle = 0.2f;
		revoluteJointDef.collideConnected = false;

		return API.CreateRevoluteJoint (B2DWorld.Instance.World, revoluteJointDef);
	}

	/// <summary>
	/// The rest length comes from current positions, treating offset as a world offset; center at
	/// (0,0), offset (0.5,0) and bone at (1,0) give length 0.5.
	/// </summary>
	IntPtr CreateJoint (IntPtr body1, IntPtr body2, Vector2 offset)
	{
		DistanceJointDef distance = new DistanceJointDef ();

		distance.bodyA = body1;
		distance.bodyB = body2;

		distance.localAnchorA = offset;

		Vector2 aPos;
		API.GetPosition (body1, out aPos);

		Vector2 bPos;
		API.GetPosition (body2, out bPos);

		aPos += offset;
		distance.length = (aPos - bPos).magnitude;
		distance.dampingRatio = BlobDamping;
		distance.frequencyHz = BlobStrength;
		distance.collideConnected = true;

		return API.CreateDistanceJoint (B2DWorld.Instance.World, distance);
	}

	public override void StartDrag (Vector2 pos)
	{
		if (BuildMode) return;

		// bodyA is ring bone 0 and bodyB is the center, so the drag pulls the center toward the
		// target.
		MouseJointDef jointDef = new MouseJointDef ();
		jointDef.bodyB = centerBolbBone.Body;
		jointDef.bodyA = blobBones [0].Body;
		jointDef.collideConnected = true;
		jointDef.target = pos;
		jointDef.maxForce = 1000;
		// Stiffness scales with the center's mass and bone count; mass 0.5 with 8 bones gives 400
		// Hz.
		jointDef.frequencyHz = 100 * API.GetMass (centerBolbBone.Body) * BoneCount;
		API.SetAwake (centerBolbBone.Body, true);
		jointDef.dampingRatio = 600;

		mouseJoint = API.CreateMouseJoint (B2DWorld.Instance.World, jointDef);
	}

	public override void StopDrag ()
	{
		if (mouseJoint == IntPtr.Zero)
			return;
		API.DestroyJoint (B2DWorld.Instance.World, mouseJoint);
		mouseJoint = IntPtr.Zero;
	}

	void FixedUpdate ()
	{
		Vector2 pos;
		API.GetPosition (centerBolbBone.Body, out pos);

		// Velocity is previous minus current position, a per-step displacement pointing against
		// the motion. LastPos starts at zero, so the first step measures from the origin.
		LastFrameVelocity = Velocity;

		Velocity = centerBolbBone.LastPos - pos;
		centerBolbBone.LastPos = pos;

		// Center fixture settings are written again every step, with zero restitution and
		// friction.
		API.SetRestitution (centerBolbBone.Fixture, 0);
		API.SetFriction (centerBolbBone.Fixture, 0);
		API.SetDensity (centerBolbBone.Fixture, centerBolbBone.DensityScale * MaxDensity);

		FaceAngle = API.GetAngle (centerBolbBone.Body);
		// An angular impulse of -10 times the current angle turns the center back toward angle
		// zero.
		API.ApplyAngularImpulse (centerBolbBone.Body, FaceAngle * -10);

		Center = Vector2.zero;

		for (int i = 0; i < BoneCount; i++) {
			B2BlobBone b = blobBones [i];

			Vector2 boneWorldPosition;
			API.GetPosition (b.Body, out boneWorldPosition);
			Center += boneWorldPosition;

			float boneDisplacementMagnitude = (b.LastPos - boneWorldPosition).magnitude;
			// Movement beyond 0.1 per step stiffens that bone's center joint; moving 0.35 gives d
			// = 0.25, adding 10 to the frequency and 2.5 to the damping ratio.
			float d = Mathf.Max (boneDisplacementMagnitude - 0.1f, 0);
			API.DistanceJointSetFrequency (centerJoints [i], BlobStrength + d * 40);
			API.DistanceJointSetDampingRatio (centerJoints [i], BlobDamping + d * 10);
			b.LastPos = boneWorldPosition;
			// centerBolbBone.LastPos already holds this step's center position, updated above.
			Vector2 lookDir = centerBolbBone.LastPos - boneWorldPosition;
			// Vector2.Angle is unsigned degrees; the sign flips when the bone's direction to the
			// center has turned past its spawn angle.
			b.Angle = Vector2.Angle (lookDir, b.SpawnDir);
			if (Mathf.Atan2 (lookDir.y, lookDir.x) > b.SpawnRad)
				b.Angle = -b.Angle;

			API.SetRestitution (b.Fixture, Restitution);
			API.SetFriction (b.Fixture, Friction);
			API.SetDensity (b.Fixture, b.DensityScale * MaxDensity);

			b.UpdateSticky (StickyStrength, StickyLifeTime);
		}
		// Divides by BoneCount, so the sensor sits at the plain average of the ring bones.
		Center /= BoneCount;
		API.SetTransform (triggerBolbBone.Body, Center, 0);
		if (mouseJoint != IntPtr.Zero)
			API.MouseJointSetTarget (mouseJoint, MouseTarget);
	}

	public void OnStickyHit (ref B2DCollisionData data)
	{
		foreach (B2BlobBone b in blobBones) {
			// Only a bone that is the hit body, holds no sticky joint yet, and touches a
			// different, non-null body at one or more contact points gets a joint.
			if (b.Body == data.thisBody && b.StickyJoint == IntPtr.Zero && data.otherBody != IntPtr.Zero && data.otherBody != data.thisBody && data.Manifold.pointCount != 0) {
				StartCoroutine (CreateStickyJoint (b, data.otherBody, data.WorldManifold.pointA, data.WorldManifold.normal, data.Manifold.type));
			}
		}
	}

	System.Collections.IEnumerator CreateStickyJoint (B2BlobBone bb, IntPtr otherBody, Vector2 pointA, Vector2 normal, ManifoldType type)
	{
		yield return new WaitForFixedUpdate ();
		// Several hits can queue coroutines for the same bone before the first one runs, so this
		// repeat check lets only the first create a joint.
		if (bb.StickyJoint == IntPtr.Zero) {
			DistanceJointDef jd = new DistanceJointDef ();
			jd.bodyA = bb.Body;
			jd.bodyB = otherBody;
			// Both anchors are the same world contact point in each body's local frame, and the
			// length is nearly zero, so the bone is held at the contact.
			API.GetLocalPoint (bb.Body, pointA, out jd.localAnchorA);
			API.GetLocalPoint (otherBody, pointA, out jd.localAnchorB);
			bb.StickyOtherBody = otherBody;
			jd.length = 0.001f;
			jd.frequencyHz = 10 * StickyStrength;
			jd.dampingRatio = 2;
			jd.collideConnected = true;
			bb.StickyJoint = API.CreateDistanceJoint (B2DWorld.Instance.World, jd);
			bb.StickyNormal = normal;
			bb.StickyType = type;
			bb.StickyTime = 0;
		}
	}

	public void ReleaseAllStickyJoints ()
	{
		StartCoroutine (_ReleaseAllStickyJoints ());
	}

	/// <summary>
	/// Release waits one fixed step, like creation, then clears the sticky joint of every bone.
	/// </summary>
	System.Collections.IEnumerator _ReleaseAllStickyJoints ()
	{
		yield return new WaitForFixedUpdate ();
		foreach (B2BlobBone bb in blobBones)
			bb.RemoveStickyJoint ();
	}

	public override void PushBlob (Vector2 normal, Vector2 velocity, Vector2 point)
	{
		// The impulse is 0.2 times the given velocity, applied at the given point on the center
		// body.
		API.ApplyLinearImpulse (centerBolbBone.Body, velocity * 0.2f, point);
	}

	public override void ApplyForce (Vector2 force)
	{
		// Replaces the center body's linear velocity with the vector; AddForce adds to it and
		// GetForce returns it.
		API.SetLinearVelocity (centerBolbBone.Body, force);
	}

	public override float GetMass ()
	{
		return API.GetMass (centerBolbBone.Body);
	}

	public override void AddForce (Vector2 force)
	{
		Vector2 velocity;
		API.GetLinearVelocity (centerBolbBone.Body, out velocity);
		velocity += force;
		API.SetLinearVelocity (centerBolbBone.Body, velocity);
	}

	public override Vector2 GetForce ()
	{
		Vector2 velocity;
		API.GetLinearVelocity (centerBolbBone.Body, out velocity);
		return velocity;
	}

	internal void RemoveStickConnectedTo (IntPtr bodyPtr)
	{
		// blobBones is null after DestroyBlob, and the method then does nothing.
		if (blobBones == null)
			return;
		foreach (B2BlobBone bone in blobBones) {
			// Clears a bone's joint both when the bone is stuck to bodyPtr and when the bone
			// itself is bodyPtr.
			if (bone.StickyOtherBody == bodyPtr || bone.Body == bodyPtr)
				bone.RemoveStickyJoint ();
		}
	}
}

/// <summary>
/// Native handles and per-step state for one blob body; the sticky fields describe at most one
/// joint per bone.
/// </summary>
public class B2BlobBone
{
	public IntPtr Body;
	public IntPtr Fixture;
	public Vector2 LastPos;
	public Vector2 SpawnPos;
	public Vector2 SpawnDir;
	public float DensityScale;
	public float Radius;
	public float Angle;
	public float SpawnRad;

	public IntPtr StickyJoint;
	public Vector2 StickyNormal;
	public ManifoldType StickyType;
	public float StickyTime;
	public IntPtr StickyOtherBody;

	public void Destroy ()
	{
		// Body still holds its handle afterwards; nothing here clears it.
		if (B2DWorld.Instance.World != IntPtr.Zero)
			API.DestroyBody (B2DWorld.Instance.World, Body);
	}

	public void UpdateSticky (float StickyStrength, float StickyLifeTime)
	{
		if (StickyJoint != IntPtr.Zero) {
			Vector2 force;
			API.JointGetReactionForce (StickyJoint, Time.fixedDeltaTime, out force);
			float forceMagnitude = force.magnitude;
			if (forceMagnitude > 0.01f) {
				// StickyTime grows only while the joint carries more than 0.01 force, and a
				// StickyLifeTime of 0 turns off the time limit.
				StickyTime += Time.deltaTime;
				if (StickyTime >= StickyLifeTime && StickyLifeTime != 0) {
					RemoveStickyJoint ();
					return;
				}
			}
			// The break threshold is 0.04 * StickyStrength * maxForce; with strength 50 and
			// maxForce 1, a pull of 2 or more breaks the joint.
			float maxForce = 1;
			Vector2 dir = force.normalized;
			// For non-circle contacts, Ease.ExpoEaseOut maps how closely the pull aligns with the
			// stored contact normal to maxForce.
			if (StickyType != ManifoldType.e_circles) {
				if (dir != Vector2.zero)
					maxForce = Ease.ExpoEaseOut (Vector2.Dot (StickyNormal, dir), 0.2f, 0.8f, 1);
			}
			if (forceMagnitude >= 0.04f * StickyStrength * maxForce)
				RemoveStickyJoint ();
		}
	}

	public void RemoveStickyJoint ()
	{
		// Handles are cleared even when the world is already gone.
		if (B2DWorld.Instance.World != IntPtr.Zero && StickyJoint != IntPtr.Zero)
			API.DestroyJoint (B2DWorld.Instance.World, StickyJoint);
		StickyJoint = IntPtr.Zero;
		StickyOtherBody = IntPtr.Zero;
	}
}
