/*
 * Easing curves: each maps elapsed time t over duration d to a value that starts at b at t = 0 and
 * reaches b + c at t = d. The Out forms shift t to end at 0.
 */
using UnityEngine;

/// <summary>
/// Easing equations of time t, start value b, change c and duration d. t is not clamped, so a
/// caller may run past d.
/// </summary>
public static class Ease
{
	public static float QuadEaseIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t + b;
	}
	
	public static float CubicEaseIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * t + b;
	}
	
	/// <summary>
	/// From 0 to 1 over a duration of 1.
	/// </summary>
	public static float CubicEaseIn(float t)
	{
		return CubicEaseIn(t, 0, 1, 1);
	}
	
	public static float CubicEaseOut(float t, float b, float c, float d)
	{
		// t runs from -1 to 0, so t³ + 1 climbs from 0 to 1 and flattens at the end; at t = d/2
		// the curve is already at 0.875.
		t = t / d - 1;
		return c * (t * t * t + 1) + b;
	}
	
	public static float SineEaseIn(float t, float b, float c, float d)
	{
		return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + b;
	}
	
	public static float CircEaseIn(float t, float b, float c, float d)
	{
		t /= d;
		// Max(0, …) keeps Sqrt from returning NaN when t runs past d.
		return -c * (Mathf.Sqrt(Mathf.Max(0, 1 - t * t)) - 1) + b;
	}
	
	public static float CircEaseOut(float t, float b, float c, float d)
	{
		t = t / d - 1;
		return c * Mathf.Sqrt(Mathf.Max(0, 1 - t * t)) + b;
	}
	
	public static float ExpoEaseOut(float t, float b, float c, float d)
	{
		// The exact end is special-cased, since 2^-10 would otherwise leave about 0.001 of c
		// short.
		return (t == d) ? b + c : c * (-Mathf.Pow(2, -10 * t / d) + 1) + b;
	}
	
	public static float ElasticEaseOut(float t, float b, float c, float d)
	{
		if ((t /= d) == 1) return b + c;
		float p = d * 0.3f;
		float s = p / 4;
		return c * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b;
	}
	
	public static float BounceEaseOut(float t, float b, float c, float d)
	{
		// Four parabolic arcs break at 1, 2 and 2.5 over 2.75. At t = 0.5 the second arc applies:
		// t becomes -0.0455, and 7.5625 · 0.00207 + 0.75 gives 0.766.
		if ((t /= d) < (1 / 2.75f)) return c * (7.5625f * t * t) + b;
		if (t < (2 / 2.75f)) return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + 0.75f) + b;
		if (t < (2.5f / 2.75f)) return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + 0.9375f) + b;
		return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + 0.984375f) + b;
	}
}
