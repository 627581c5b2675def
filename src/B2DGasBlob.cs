/*
 * Builds and drives a gas-like blob. A gravity-free, non-rotating center body is ringed by light
 * circle bodies, each hinged to it by a limited revolute joint, and a shapeless helper body serves
 * as the drag anchor. BuildBlob must run before FixedUpdate, which damps velocities toward zero
 * and derives the outline Points and their mean Center from midpoints between the center and each
 * bone. The force methods act only on the center body, and DestroyBlob frees joints before bodies.
 */
using UnityEngine;
using NativeBox2D;
using System;

public class B2DGasBlob : AB2DBlob
{
	/// <summary>
	/// Holds the previous step's Center for the Velocity computation.
	/// </summary>
	private Vector2 LastPos;
	private IntPtr centerBody = IntPtr.Zero;
	private IntPtr mouseJoint = IntPtr.Zero;
	private IntPtr[] boneBodys;
	private IntPtr[] joints;
	private IntPtr tempBody = IntPtr.Zero;
	[HideInInspector]
	public Vector2[] Points;

	public LayerMask ToyShield2CatogoryBits = 1;
	public LayerMask ToyShield2MaskBits = -1;
	public LayerMask CoreCatogoryBits = 1;

	public void BuildBlob (BlobDescription bd, Vector3 spawnPos)
	{
		float min = Mathf.Min (bd.Width, bd.Height);
		var edges = bd.Edges;

		BodyDef centerBodyDef = new BodyDef (NativeBox2D.BodyType.DYNAMIC_BODY);
		Vector2 pos = new Vector2 (spawnPos.x, spawnPos.y);
		centerBodyDef.position = pos;
		centerBodyDef.bullet = false;
		centerBodyDef.fixedRotation = true;
		centerBodyDef.userData = CollisionTag.Blob;
		centerBodyDef.gravityScale = 0;
		centerBody = API.CreateBody (B2DWorld.Instance.World, centerBodyDef);

		ShapeDef centerShapeDef = new ShapeDef (1);
		centerShapeDef.friction = Friction;
		centerShapeDef.restitution = Restitution;
		// The bones reuse this definition with the same group -2, so the core and bones never
		// collide with each other.
		centerShapeDef.groupIndex = -2;
		centerShapeDef.catogoryBits = CoreCatogoryBits;
		API.AddCircleShape (centerBody, min, centerShapeDef);

		boneBodys = new IntPtr[edges];
		joints = new IntPtr[edges];
		Points = new Vector2[edges];

		// tempBody gets no shape; only the category 1 set here reaches the bone shapes, since
		// density and friction are reset below.
		centerShapeDef.density = 0.5f;
		centerShapeDef.friction = 0;
		centerShapeDef.catogoryBits = 1;
		tempBody = API.CreateBody (B2DWorld.Instance.World, centerBodyDef);

		centerBodyDef.fixedRotation = false;
		centerShapeDef.density = 0.001f;
		centerShapeDef.friction = 0.2f;
		float unitAngle = MathfExt.TAU / edges;
		// Bone radius is 1.4 times PI * min / edges; min 1 and 8 edges give about 0.55.
		float boneRadius = Mathf.PI * min / edges * 1.4f;
		for (int i = 0; i < edges; i++) {
			Vector2 v = Vec2.Unit (i * unitAngle, min);
			centerBodyDef.position = pos + v;

			boneBodys [i] = API.CreateBody (B2DWorld.Instance.World, centerBodyDef);
			IntPtr body = boneBodys [i];
			API.AddCircleShape (body, boneRadius, centerShapeDef);
			joints [i] = CreateJoint (centerBody, body, pos - Vec2.Unit (i * unitAngle) * min * 0.5f);
		}

		mouseJoint = IntPtr.Zero;
	
		// The camera shield shape is added only when a LabCamera instance exists, at 1.2 times the
		// core radius.
		if (LabCamera.Instance != null) {
			ShapeDef cameraCollider = new ShapeDef (0.0001f);
			cameraCollider.groupIndex = -2;
			cameraCollider.catogoryBits = ToyShield2CatogoryBits;
			cameraCollider.maskBits = ToyShield2MaskBits;
			API.AddCircleShape (centerBody, min * 1.2f, cameraCollider);
		}
	}

	IntPtr CreateJoint (IntPtr body1, IntPtr body2, Vector2 offset)
	{
		var revoluteJointDef = new RevoluteJointDef (body1, body2);
		revoluteJointDef.bodyA = body1;
		revoluteJointDef.bodyB = body2;
		revoluteJointDef.Initialize (body2, body1, offset);
		// Set after Initialize, so 0.1 replaces the reference angle Initialize computed; limits
		// stay at 0.2 rad either side of it.
		revoluteJointDef.referenceAngle = 0.1f;
		revoluteJointDef.enableLimit = true;
		revoluteJointDef.lowerAngle = -0.2f;
		revoluteJointDef.upperAngle = 0.2f;
		revoluteJointDef.collideConnected = false;
		return API.CreateRevoluteJoint (B2DWorld.Instance.World, revoluteJointDef);
	}

	public override Vector3 DestroyBlob ()
	{
		Vector2 lastPos = default(Vector2);
		// Joints go before bodies. The arrays are replaced with empty ones, so a second call only
		// returns zero. Once the world is freed, its joints and bodies went with it, and only the
		// handles are cleared.
		bool worldLive = B2DWorld.Instance.World != IntPtr.Zero;
		for (int i = 0; i < joints.Length && worldLive; i++)
			API.DestroyJoint (B2DWorld.Instance.World, joints [i]);
		joints = new IntPtr[0];
		if (mouseJoint != IntPtr.Zero) {
			if (worldLive)
				API.DestroyJoint (B2DWorld.Instance.World, mouseJoint);
			mouseJoint = IntPtr.Zero;
		}
		for (int i = 0; i < boneBodys.Length && worldLive; i++)
			API.DestroyBody (B2DWorld.Instance.World, boneBodys [i]);
		boneBodys = new IntPtr[0];
		if (centerBody != IntPtr.Zero) {
			if (worldLive) {
				API.GetPosition (centerBody, out lastPos);
				API.DestroyBody (B2DWorld.Instance.World, centerBody);
			}
			centerBody = IntPtr.Zero;
		}
		if (tempBody != IntPtr.Zero) {
			if (worldLive)
				API.DestroyBody (B2DWorld.Instance.World, tempBody);
			tempBody = IntPtr.Zero;
		}
		return lastPos;
	}

	public override void StartDrag (Vector2 pos)
	{
		if (BuildMode) return;
		MouseJointDef jointDef = new MouseJointDef ();
		jointDef.bodyB = centerBody;
		// tempBody, which has no shape, is bodyA, and the center is the body pulled toward the
		// target.
		jointDef.bodyA = tempBody;
		jointDef.collideConnected = true;
		jointDef.target = pos;
		jointDef.maxForce = 1500;
		// Frequency scales with center mass only; mass 2 gives 200 Hz.
		jointDef.frequencyHz = 100 * API.GetMass (centerBody);
		API.SetAwake (centerBody, true);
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
		LastFrameVelocity = Velocity;

		// Center is recomputed later in this method, so Velocity uses the previous step's value
		// and lags one step.
		Velocity = LastPos - Center;
		LastPos = Center;
		if (mouseJoint != IntPtr.Zero)
			API.MouseJointSetTarget (mouseJoint, MouseTarget);

		Vector2 pos;
		API.GetPosition (centerBody, out pos);

		// Without a drag, center velocity loses 1% per step, (10,0) becoming (9.9,0); bones below
		// lose 10% every step, dragged or not.
		if (mouseJoint == IntPtr.Zero) {
			Vector2 v;
			API.GetLinearVelocity (centerBody, out v);
			v += (Vector2.zero - v) * 0.01f;
			API.SetLinearVelocity (centerBody, v);
		} 

		Center = Vector2.zero;
		int i = 0;

		foreach (IntPtr bone in boneBodys) {
			Vector2 boneWorldPos;
			API.GetPosition (bone, out boneWorldPos);
			// Each point is the midpoint between the center body and its bone, so the outline sits
			// at half the bone distance.
			Center += Points [i++] = pos + (boneWorldPos - pos) * 0.5f;

			Vector2 v;
			API.GetLinearVelocity (bone, out v);
			v += (Vector2.zero - v) * 0.1f;
			API.SetLinearVelocity (bone, v);
		}
		// i ends at the bone count, making Center the mean of all Points.
		Center /= i;
	}

	public override void PushBlob (Vector2 normal, Vector2 velocity, Vector2 point)
	{
		API.ApplyLinearImpulse (centerBody, velocity * 0.2f, point);
	}

	public override void ApplyForce (Vector2 force)
	{
		// Sets the center's velocity outright instead of adding to it, unlike AddForce.
		API.SetLinearVelocity (centerBody, force);
	}

	public override void AddForce (Vector2 force)
	{
		Vector2 velocity;
		API.GetLinearVelocity (centerBody, out velocity);
		velocity += force;
		API.SetLinearVelocity (centerBody, velocity);
	}

	public override Vector2 GetForce ()
	{
		Vector2 velocity;
		API.GetLinearVelocity (centerBody, out velocity);
		return velocity;
	}

	public override float GetMass ()
	{
		return API.GetMass (centerBody);
	}
}
