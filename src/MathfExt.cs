/*
 * Holds TAU, a static, writable field approximating two times pi.
 */
using UnityEngine;

public struct MathfExt
{
	public static float TAU = 6.28318f;
}
