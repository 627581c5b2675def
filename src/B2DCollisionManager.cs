using System;
using System.Collections.Generic;
using NativeBox2D;

/// <summary>
/// Hands each contact to the listeners registered for either body's tag, seen from that body:
/// thisIndex is its tag, otherIndex the other body's, and the normal points from it to the other.
/// </summary>
public static class B2DCollisionManager
{
	static readonly Dictionary<int, List<B2DCollisionListener>> listeners = new Dictionary<int, List<B2DCollisionListener>>();
	
	public static void AddOnCollisionListener(int tag, B2DCollisionListener listener)
	{
		List<B2DCollisionListener> list;
		if (!listeners.TryGetValue(tag, out list))
		{
			listeners[tag] = list = new List<B2DCollisionListener>();
		}
		if (!list.Contains(listener)) list.Add(listener);
	}
	
	/// <summary>
	/// Forgets every listener, when the world they listened to is gone.
	/// </summary>
	internal static void Clear()
	{
		listeners.Clear();
	}
	
	internal static void Dispatch(ref ContactEvent contact, IntPtr impulse)
	{
		Send(ref contact, impulse, false);
		if (contact.tagA != contact.tagB) Send(ref contact, impulse, true);
	}
	
	static void Send(ref ContactEvent contact, IntPtr impulse, bool fromB)
	{
		int thisTag = fromB ? contact.tagB : contact.tagA;
		int otherTag = fromB ? contact.tagA : contact.tagB;
		List<B2DCollisionListener> list;
		if (!listeners.TryGetValue(thisTag, out list)) return;
		
		B2DCollisionData data = new B2DCollisionData();
		data.thisBody = fromB ? contact.bodyB : contact.bodyA;
		data.otherBody = fromB ? contact.bodyA : contact.bodyB;
		data.Manifold = contact.manifold;
		data.ManifoldPoints = new ManifoldPointData[] { contact.point0, contact.point1 };
		data.WorldManifold = contact.worldManifold;
		if (fromB) data.WorldManifold.normal = -data.WorldManifold.normal;
		
		foreach (B2DCollisionListener listener in list.ToArray())
		{
			if (contact.kind == 0) listener.OnCollisionBegin(thisTag, otherTag, ref data);
			else if (contact.kind == 1) listener.OnPostSolveCollision(thisTag, otherTag, impulse);
			else listener.OnCollisionEnd(thisTag, otherTag);
		}
	}
}
