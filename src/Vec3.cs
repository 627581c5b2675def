/*
 * Static helpers that build Vector3 values from parts or offset one component.
 */
using UnityEngine;

public class Vec3
{
	/// <summary>
	/// z defaults to 0.
	/// </summary>
	public static Vector3 New(Vector2 v, float z=0){
		return new Vector3(v.x, v.y, z);
	}

	/// <summary>
	/// Keeps x and y of v and replaces its z.
	/// </summary>
	public static Vector3 New(Vector3 v, float z){
		return new Vector3(v.x, v.y, z);
	}

	public static Vector3 Single (float v)
	{
		return new Vector3(v, v, v);
	}
	public static Vector3 AddToZ (Vector3 v, float z)
	{
		return new Vector3(v.x, v.y, v.z+z);
	}
	public static Vector3 AddToY (Vector3 v, float y)
	{
		return new Vector3(v.x, v.y+y, v.z);
	}
}
