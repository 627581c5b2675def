/*
 * Static helpers for building and combining Vector2 values.
 */
using UnityEngine;

public class Vec2
{
	public static Vector2 New(Vector3 v){
		return new Vector2(v.x, v.y);
	}

	/// <summary>
	/// r is in radians, measured from +y toward +x: Unit(0) is (0,1), and Unit(π/2) is (1,0).
	/// </summary>
	public static Vector2 Unit (float r){
		return new Vector2(Mathf.Sin(r), Mathf.Cos(r));
	}

	public static Vector2 Unit (float r, float m){
		return new Vector2(Mathf.Sin(r)*m, Mathf.Cos(r)*m);
	}

	public static Vector2 Unit (float r, float x, float y){
		return new Vector2(Mathf.Sin(r)*x, Mathf.Cos(r)*y);
	}

	/// <summary>
	/// Measures from +x toward +y, unlike Unit, so Angle(Unit(0)) is π/2.
	/// </summary>
	public static float Angle(Vector2 v){
		return Mathf.Atan2(v.y, v.x);
	}

	public static Vector2 Mul(Vector2 a, Vector2 b){
		return new Vector2(a.x*b.x, a.y*b.y);
	}

	internal static Vector2 Swap(Vector2 v)
	{
		return new Vector2(v.y, v.x);
	}
}
