/*
 * Builds NativeBox2D bodies on GameObjects and checks falling, resting, collision reports, the
 * soft blob's ring and its mouse joint. Box sets the transform, the BoxCollider size, the body
 * type and its UserData tag, and adds the B2DShape last. Recorder listens for one tag and records
 * each collision begin as "this>other", using the tags, plus the last contact point. SoftBlob
 * builds the S element's blob over a wide static ground.
 */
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
			// The indices are the bodies' UserData tags. A blob landing on the ground is recorded
			// as CollisionTag.Blob + ">" + CollisionTag.Ground.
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
		B2DBody box = null, tilted = null;
		Host.Build(() => {
			new GameObject("World").AddComponent<B2DWorld>();
			Box("Ground", new Vector3(0, -1, 0), new Vector3(20, 2, 1), BodyType.STATIC_BODY, CollisionTag.Ground);
			box = Box("Box", new Vector3(0, 5, 0), Vector3.one, BodyType.DYNAMIC_BODY, CollisionTag.Blob);
			tilted = Box("Tilted", new Vector3(8, 5, 0), Vector3.one, BodyType.STATIC_BODY, CollisionTag.Wall);
			tilted.transform.eulerAngles = new Vector3(0, 0, 30);
			tilted.InvertRotation = true;
		});
		var recorder = new Recorder();
		B2DCollisionManager.AddOnCollisionListener(CollisionTag.Blob, recorder);
		Host.Run(0.3f);
		Assert.True(box.transform.position.y < 5f);
		Host.Run(3);
		// The ground is centred at y = -1 with height 2, so its top is at 0. A unit box resting on
		// it has its centre near 0.5 and contacts near y = 0.
		Assert.InRange(box.transform.position.y, 0.4f, 0.6f);
		Assert.Equal(new[] { CollisionTag.Blob + ">" + CollisionTag.Ground }, recorder.Begins);
		Assert.InRange(recorder.Point.y, -0.1f, 0.1f);
		// The static tilted box, set to 30 degrees about z with InvertRotation on, must still
		// report 30 degrees after the run.
		Assert.Equal(30f, tilted.transform.eulerAngles.z, 3);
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
		// Loads the S description from Resources, builds its outline path, and builds the blob
		// around that path at the given point.
		var description = (BlobDescription)Resources.Load("Elements/S");
		Vector2[] path;
		description.CreatePath(out path);
		blob.BuildBlob(description, path, at);
		return blob;
	}

	/// <summary>The ring holds together as it falls, its bones untwisted while it falls freely.</summary>
	[Fact]
	public void BlobRingHoldsTogetherAsItFalls() {
		new Player();
		var blob = SoftBlob(new Vector3(0, 6, 0));
		Host.Run(0.5f);
		var bones = blob.BlobBones;
		// While falling freely, neighbouring bones' angles from API.GetAngle must differ by at
		// most 0.01.
		for (int i = 1; i < bones.Length; i++)
			Assert.InRange(API.GetAngle(bones[i].Body) - API.GetAngle(bones[i - 1].Body), -0.01f, 0.01f);
		Host.Run(2.5f);
		Assert.InRange(blob.Center.y, 0.5f, 3f);
		// After landing, the centre sits between 0.5 and 3, and every bone's last position lies
		// within 0.5 to 3 of it, so the ring neither collapses nor flies apart.
		foreach (B2BlobBone bone in blob.BlobBones)
			Assert.InRange((bone.LastPos - blob.Center).magnitude, 0.5f, 3f);
	}

	[Fact]
	public void MouseJointDragsTowardItsTarget() {
		new Player();
		var blob = SoftBlob(new Vector3(0, 2, 0));
		Host.Run(1);
		// The target is set before StartDrag. Within 2 the centre must be within 1.5 of (4, 5),
		// and after StopDrag it falls back below y = 3.
		blob.MouseTarget = new Vector2(4, 5);
		blob.StartDrag(blob.Center);
		Host.Run(2);
		Assert.True((blob.Center - new Vector2(4, 5)).magnitude < 1.5f);
		blob.StopDrag();
		Host.Run(3);
		Assert.True(blob.Center.y < 3f);
	}

	/// <summary>The gas blob's ring stands as it was built, its first point straight above its centre.</summary>
	[Fact]
	public void GasRingKeepsItsShape() {
		LabTests.Returning("H");
		Host.LoadScene("Lab");
		Host.Run(2);
		var gas = BlobController.Instance.GetComponent<B2DGasBlob>();
		Vector2 first = gas.Points[0] - gas.Center;
		// A point straight above the centre has an offset like (0, 1), whose Atan2 gives 90
		// degrees. So 85 to 95 allows 5 degrees either way.
		Assert.InRange(Mathf.Atan2(first.y, first.x) * Mathf.Rad2Deg, 85f, 95f);
	}
}
