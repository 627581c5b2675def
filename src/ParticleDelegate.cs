/*
 * Forwards each particle collision event on this object to OnParticleHit subscribers, passing it
 * by ref from a reused buffer.
 */
using UnityEngine;

public class ParticleDelegate : MonoBehaviour
{
	public delegate void OnParticleCollisionDL(ParticleDelegate dl, ref ParticleSystem.CollisionEvent collisionEvent);

	public event OnParticleCollisionDL OnParticleHit;

	ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[16];
	
	void OnParticleCollision(GameObject other)
	{
		int nevents = particleSystem.safeCollisionEventSize;
		// Grows the buffer to safeCollisionEventSize so that GetCollisionEvents can fill every
		// event; the buffer never shrinks.
		if(collisionEvents.Length<nevents)
		{
			collisionEvents = new ParticleSystem.CollisionEvent[nevents];
		}
		
		int numCollisionEvents = particleSystem.GetCollisionEvents(other, collisionEvents);
		for(int i=0;i<numCollisionEvents;i++)
		{
			if(OnParticleHit!=null) OnParticleHit(this, ref collisionEvents[i]);
		}
	}
}
