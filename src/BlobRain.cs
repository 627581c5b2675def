/*
 * Rains from the blob for LifeTime seconds. It tints its particles and a pool of splats with the
 * blob's gas colour, and on every second particle collision moves the next pooled splat to the hit
 * point as a small wet splat. When life runs out, emission stops and the attached audio fades out.
 */
using UnityEngine;
public class BlobRain : MonoBehaviour
{
	BlobController bc;
	Transform bct;
	ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[16];
	ParticleSystem ps;
	public GameObject BlobSplatsPrefab;
	GameObject[] splatPool;
	int nextSplat;
	int rainCount;
	public float LifeTime=20;
	float life;
	public int SplatAmmo=20;
	bool dead;
	void Start()
	{
		bc=SingleBehaviour<BlobController>.Instance;
		bct=bc.transform;

		transform.position+=bct.position;
		transform.parent=bct;
		ps=particleSystem;
		ps.startColor=bc.MainDescription.GasColor;
		foreach(Transform t in transform)
			if(t.particleSystem!=null)
				t.particleSystem.startColor=bc.MainDescription.GasColor;
		splatPool = new GameObject[SplatAmmo];
		for(int i=0;i<SplatAmmo;i++)
		{
			splatPool[i]=Instantiate(BlobSplatsPrefab) as GameObject;
			splatPool[i].name+="_"+i;
			BlobSplat bs=splatPool[i].GetComponent<BlobSplat>();
			bs.Color=bc.MainDescription.GasColor;
			splatPool[i].SetActive(false);
		}
		nextSplat=0;
		rainCount=0;
		life=LifeTime;
	}

	void OnParticleCollision(GameObject other)
	{
		int safeLength = particleSystem.safeCollisionEventSize;
		// The buffer only grows, up to the size the particle system reports as enough for all
		// current collision events.
		if (collisionEvents.Length < safeLength)
			collisionEvents = new ParticleSystem.CollisionEvent[safeLength];
		
		int numCollisionEvents  = particleSystem.GetCollisionEvents(other, collisionEvents);
		for (int i = 0; i < numCollisionEvents; i++)
		{
			rainCount++;
			// Only odd-numbered hits (1st, 3rd and so on) leave a splat, which halves how many are
			// placed.
			if(rainCount%2==1)
			{
				Vector3 pos=collisionEvents[i].intersection;
				GameObject splat=splatPool[((++nextSplat))%SplatAmmo];
				splat.transform.position=pos;
				BlobSplat b=splat.GetComponent<BlobSplat>();
				b.Color=bc.MainDescription.GasColor;
				b.Wet=true;
				b.Size=0.2f;
				splat.SetActive(true);
			}
		}
	}

	void Update()
	{
		if(dead)
		{
			if(audio.isPlaying)
			{
				// At 2 per second, a volume of 1 fades out in half a second, and then the source
				// is stopped.
				audio.volume-=Time.deltaTime*2;
				if(audio.volume<=0)
					audio.Stop();
			}
			return;
		}
		life-=Time.deltaTime;
		if(life<=0)
		{
			dead=true;
			ps.enableEmission=false;
			return;
		}
	}
}
