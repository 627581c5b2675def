using UnityEngine;
using System;
using NativeBox2D;

/// <summary>
/// Adds a fixture to the B2DBody on the same object, shaped like the object's collider: a box
/// for a BoxCollider, a circle for a SphereCollider, both scaled with the object.
/// </summary>
[AddComponentMenu("NativeBox2D/Shape")]
[RequireComponent(typeof(B2DBody))]
public class B2DShape : MonoBehaviour
{
	public float Density = 1;
	public float Friction = 0.2f;
	public float Restitution = 0;
	public bool IsSensor = false;
	public LayerMask catogoryBits = 1;
	public LayerMask maskBits = -1;
	public int groupIndex = 0;
	
	[HideInInspector]
	public IntPtr fixture = IntPtr.Zero;
	
	private bool started = false;
	private B2DBody b2dBody;
	
	public bool Started { get { return started; } }
	
	public void Start()
	{
		if (started) return;
		started = true;
		b2dBody = GetComponent<B2DBody>();
		// The body may not have had its own Start yet.
		b2dBody.Start();
		CreateFixture();
	}
	
	/// <summary>
	/// Builds the fixture again, to follow a change of scale.
	/// </summary>
	public void Recrate()
	{
		if (!started)
		{
			Start();
			return;
		}
		DestroyFixture();
		CreateFixture();
	}
	
	public void SetFilterData(int catogoryBits, int maskBits, int groupIndex)
	{
		API.SetFilterData(fixture, catogoryBits, maskBits, groupIndex);
	}
	
	void CreateFixture()
	{
		ShapeDef def = new ShapeDef(Density);
		def.friction = Friction;
		def.restitution = Restitution;
		def.sensor = IsSensor;
		def.catogoryBits = catogoryBits.value;
		def.maskBits = maskBits.value;
		def.groupIndex = groupIndex;
		
		Vector3 scale = transform.lossyScale;
		SphereCollider sphere = GetComponent<SphereCollider>();
		if (sphere != null)
		{
			fixture = API.AddCircleShape(b2dBody.body, sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), def);
			return;
		}
		BoxCollider box = GetComponent<BoxCollider>();
		Vector2 center = box != null ? Vector2.Scale(box.center, scale) : Vector2.zero;
		Vector2 half = Vector2.Scale(box != null ? (Vector2)box.size : Vector2.one, scale) * 0.5f;
		Vector2[] corners = {
			center + new Vector2(-half.x, -half.y), center + new Vector2(half.x, -half.y),
			center + new Vector2(half.x, half.y), center + new Vector2(-half.x, half.y)
		};
		fixture = API.AddPolygonShape(b2dBody.body, corners, corners.Length, def);
	}
	
	void DestroyFixture()
	{
		if (fixture != IntPtr.Zero && b2dBody.body != IntPtr.Zero && B2DWorld.Instance.World != IntPtr.Zero)
		{
			API.DestroyFixture(b2dBody.body, fixture);
		}
		fixture = IntPtr.Zero;
	}
	
	void OnDestroy()
	{
		if (started) DestroyFixture();
	}
}
