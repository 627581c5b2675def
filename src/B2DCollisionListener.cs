/*
 * Defines the collision payload, holding both native body handles and contact manifold data, and
 * the callback interface that receives begin, post-solve and end contact events with both
 * participants' indices.
 */
using UnityEngine;
using System;
using NativeBox2D;

public struct B2DCollisionData
{
	public IntPtr thisBody;
	public IntPtr otherBody;
	public ManifoldData Manifold;
	public ManifoldPointData[] ManifoldPoints;
	public WorldManifoldData WorldManifold;
	
}

public interface B2DCollisionListener
{
	void OnCollisionBegin(int thisIndex, int otherIndex, ref B2DCollisionData data);

	void OnPostSolveCollision(int thisIndex, int otherIndex, IntPtr impulse);

	void OnCollisionEnd(int thisIndex, int otherIndex);
}
