/*
 * Leaves blob-coloured splats where the blob collides. OnCollsion gets collision data and a force,
 * places the next pooled splat at the contact turned to the contact normal, and for strong hits
 * also plays a pooled particle burst. It limits drawing to one splat per frame, one burst per 0.1
 * s and one smudge sound per random cooldown, and switches its object off after a budget of
 * collisions. Mesh-shaped blobs also get a sweat effect and half the budget.
 */
using UnityEngine;
using System.Collections;
public class BlobSplatController : MonoBehaviour {
	
	public GameObject BlobSplatsPrefab;
	public GameObject SplatEmitterPrefab;
	Transform bct;
	GameObject[] splatPool;
	GameObject[] splatEffectPool;
	int nextSplat;
	public int SplatAmmo=20;
	public int LifeSplats=400;
	BlobController bc;
	bool drawBlock=true;
	Vector3 lastNormal;
	int life;
	bool dead;
	int nextEffect;
	bool effectLock;
	GameObject sweat;
	float smudgeSoundCooldown;
	void Start()
	{
		bc=SingleBehaviour<BlobController>.Instance;
		bct=bc.transform;
		if(bc.MainDescription.ShapeType==BlobShapeType.MESH)
		{
			sweat=Instantiate(Resources.Load("Blob/BlobSweat")) as GameObject;
			sweat.transform.position+=bct.position;
			sweat.transform.parent=bct;
			LifeSplats/=2;
		}
		splatPool = new GameObject[SplatAmmo];
		splatEffectPool=new GameObject[SplatAmmo];
		for(int i=0;i<SplatAmmo;i++)
		{
			splatPool[i]=Instantiate(BlobSplatsPrefab) as GameObject;
			splatPool[i].name+="_"+i;
			splatPool[i].SetActive(false);
			splatEffectPool[i]=Instantiate(SplatEmitterPrefab) as GameObject;
			splatEffectPool[i].name+="_"+i;
			splatEffectPool[i].SetActive(false);
		}
		nextSplat=0;
		nextEffect=0;
		StartCoroutine(UnlockDraw());
		life=LifeSplats;
		AudioManager.PreLoad("elementSmudges1");
		AudioManager.PreLoad("elementSmudges2");
	}
	
	public void OnCollsion(B2DCollisionData data,float force)
	{
		Vector3 pos=data.WorldManifold.pointA;
		// drawBlock starts true and is cleared at the end of the frame by UnlockDraw, so nothing
		// is drawn before the first frame ends and later splats are limited to one per frame.
		if(pos==Vector3.zero || drawBlock || dead)
			return;
		life--;
		// With LifeSplats 400, the 400th counted collision switches the object off without
		// drawing, so 399 splats are placed.
		if(life<=0)
		{
			dead=true;
			if(sweat!=null)
				sweat.particleSystem.enableEmission=false;
			gameObject.SetActive(false);
			return;
		}
		// A zero-length contact normal reuses the previous one for the rotation.
		Vector3 normal=data.WorldManifold.normal.magnitude==0?lastNormal:Vec3.New(data.WorldManifold.normal);
		lastNormal=normal;
		GameObject splat=splatPool[((++nextSplat))%SplatAmmo];
		splat.transform.position=pos;
		splat.transform.eulerAngles=new Vector3(0,0,Vec2.Angle(normal)*Mathf.Rad2Deg+90);
		BlobSplat bs=splat.GetComponent<BlobSplat>();
		bs.Color=bc.BlobColor;
		bs.Wet=bc.MainDescription.Wet;
		bs.Size=force;
		splat.SetActive(true);
		
		if(force>0.1f && !effectLock)
		{
			GameObject eg=splatEffectPool[((++nextEffect))%SplatAmmo];
			ParticleSystem ps= eg.particleSystem;
			ps.startColor=bc.BlobColor;
			eg.transform.position=pos;
			eg.SetActive(true);
			ps.Play();
			effectLock=true;
			StartCoroutine(UnlockEffect());
		}
		drawBlock=true;
		StartCoroutine(UnlockDraw());
		if(smudgeSoundCooldown<=0)
		{
			string sound=Random.Range(0,2)==0?"elementSmudges1":"elementSmudges2";
			float pitch=Random.Range(0.8f,1.1f);
			AudioManager.Play(sound,pitch,1);
			// Update counts this down, so smudge sounds are at least 0.2 to 0.5 s apart.
			smudgeSoundCooldown=Random.Range(0.2f,0.5f);
		}

	}
	
	IEnumerator UnlockDraw()
	{
		yield return new WaitForEndOfFrame();
		drawBlock=false;
	}
	
	IEnumerator UnlockEffect()
	{
		yield return new WaitForSeconds(0.1f);
		effectLock=false;
	}
	
	void Update()
	{
		if(smudgeSoundCooldown>0)
			smudgeSoundCooldown-=Time.deltaTime;
	}
}
