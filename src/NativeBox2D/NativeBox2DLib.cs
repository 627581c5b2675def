/*
 * Mirrors native Box2D enums and contact manifold structs for interop; the sequential, four-byte
 * packed layouts must match the native side field for field.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace NativeBox2D {
    public enum JointType{
        UNKNOWNJOINT,
        REVOLUTEJOINT,
        PRISMATICJOINT,
        DISTANCEJOINT,
        PULLEYJOINT,
        MOUSEJOINT,
        GEARJOINT,
        WHEELJOINT,
        WELDJOINT,
        FRICTIONJOINT,
        ROPEJOINT,
    }
	
	/// <summary>
	/// The explicit zero start pins the values to 0, 1 and 2.
	/// </summary>
	public enum BodyType {
		STATIC_BODY = 0,
		KINEMATIC_BODY,
		DYNAMIC_BODY
	}

	

	public enum ManifoldType
	{
		e_circles,
		e_faceA,
		e_faceB
	};
	
	/// <summary>
	/// Laid out as 24 bytes: two Vector2s of 8 bytes each, then the enum and the count at 4 bytes
	/// each, since enums default to int.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct ManifoldData
	{
		public Vector2 localNormal;
		public Vector2 localPoint;
		public ManifoldType type;
		public int pointCount;
	}
	
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct ManifoldPointData
	{
		public Vector2 localPoint;
		public float normalImpulse;
		public float tangentImpulse;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct WorldManifoldData
	{
		public Vector2 normal;
		public Vector2 pointA;
		public Vector2 pointB;
	}
}
