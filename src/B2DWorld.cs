using UnityEngine;
using System;
using NativeBox2D;

/// <summary>
/// Owns the native physics world of the scene, steps it each fixed step, and hands the step's
/// contacts to B2DCollisionManager. Instance stays set after the scene is torn down, with World
/// zero, so late callers do nothing.
/// </summary>
[AddComponentMenu("NativeBox2D/World")]
public class B2DWorld : MonoBehaviour
{
	public static B2DWorld Instance;
	
	public Vector2 Gravity = new Vector2(0, -9.81f);
	public int VelocityIterations = 8;
	public int PositionIterations = 3;
	
	[HideInInspector]
	public IntPtr World = IntPtr.Zero;
	
	void Awake()
	{
		Instance = this;
		World = API.CreateWorld(Gravity);
	}
	
	void FixedUpdate()
	{
		API.Step(World, Time.fixedDeltaTime, VelocityIterations, PositionIterations);
		int count = API.GetContactEventCount(World);
		for (int i = 0; i < count; i++)
		{
			ContactEvent contact;
			API.GetContactEvent(World, i, out contact);
			B2DCollisionManager.Dispatch(ref contact, API.GetContactImpulse(World, i));
		}
	}
	
	void OnDestroy()
	{
		if (World != IntPtr.Zero)
		{
			API.DestroyWorld(World);
			World = IntPtr.Zero;
		}
		B2DCollisionManager.Clear();
	}
}
