using System;
using System.Collections.Generic;
using NativeBox2D;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	class Recorder : B2DCollisionListener
	{
		public readonly List<string> Begins = new List<string>();
		public Vector2 Point;
		public void OnCollisionBegin(int thisIndex, int otherIndex, ref B2DCollisionData data) {
			Begins.Add(thisIndex + ">" + otherIndex);
			Point = data.WorldManifold.pointA;
		}
		public void OnPostSolveCollision(int thisIndex, int otherIndex, IntPtr impulse) { }
		public void OnCollisionEnd(int thisIndex, int otherIndex) { }
	}

	static B2DBody Box(string name, Vector3 position, Vector3 size, BodyType type, int tag) {
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		var body = go.AddComponent<B2DBody>();
		body.type = type;
		body.UserData = tag;
		go.AddComponent<B2DShape>();
		return body;
	}

	[Fact]
	public void BodyFallsAndRestsOnTheGround() {
		new Player();
		B2DBody box = null;
		Host.Build(() => {
			new GameObject("World").AddComponent<B2DWorld>();
			Box("Ground", new Vector3(0, -1, 0), new Vector3(20, 2, 1), BodyType.STATIC_BODY, CollisionTag.Ground);
			box = Box("Box", new Vector3(0, 5, 0), Vector3.one, BodyType.DYNAMIC_BODY, CollisionTag.Blob);
		});
		var recorder = new Recorder();
		B2DCollisionManager.AddOnCollisionListener(CollisionTag.Blob, recorder);
		Host.Run(0.3f);
		Assert.True(box.transform.position.y < 5f);
		Host.Run(3);
		Assert.InRange(box.transform.position.y, 0.4f, 0.6f);
		Assert.Equal(new[] { CollisionTag.Blob + ">" + CollisionTag.Ground }, recorder.Begins);
		Assert.InRange(recorder.Point.y, -0.1f, 0.1f);
	}

	static B2DBlob SoftBlob(Vector3 at) {
		B2DBlob blob = null;
		Host.Build(() => {
			new GameObject("World").AddComponent<B2DWorld>();
			Box("Ground", new Vector3(0, -1, 0), new Vector3(40, 2, 1), BodyType.STATIC_BODY, CollisionTag.Ground);
			blob = new GameObject("Blob").AddComponent<B2DBlob>();
		});
		// The core and its shields keep out of the bones' way, as the lab sets them.
		blob.CoreCatogoryBits = 2;
		blob.BoneCatogoryBits = 4;
		blob.BoneMaskBits = 1;
		blob.ToyShieldMaskBits = blob.ToyShield2MaskBits = 16;
		var description = (BlobDescription)Resources.Load("Elements/S");
		Vector2[] path;
		description.CreatePath(out path);
		blob.BuildBlob(description, path, at);
		return blob;
	}

	[Fact]
	public void BlobRingHoldsTogetherAsItFalls() {
		new Player();
		var blob = SoftBlob(new Vector3(0, 6, 0));
		Host.Run(3);
		Assert.InRange(blob.Center.y, 0.5f, 3f);
		foreach (B2BlobBone bone in blob.BlobBones)
			Assert.InRange((bone.LastPos - blob.Center).magnitude, 0.5f, 3f);
	}

	[Fact]
	public void MouseJointDragsTowardItsTarget() {
		new Player();
		var blob = SoftBlob(new Vector3(0, 2, 0));
		Host.Run(1);
		blob.MouseTarget = new Vector2(4, 5);
		blob.StartDrag(blob.Center);
		Host.Run(2);
		Assert.True((blob.Center - new Vector2(4, 5)).magnitude < 1.5f);
		blob.StopDrag();
		Host.Run(3);
		Assert.True(blob.Center.y < 3f);
	}
}
