/*
 * Runs an electric aura around the blob. Each frame it scales to the blob's shadow width, fires a
 * random lightning flash after a random delay, and sets sound and particle strength by whether the
 * blob is being dragged. Blob touches and collisions each replay the next effect from a fixed
 * pool, with a spark sound. Ammo drains every frame; when it runs out, the object switches itself
 * off and zeroes the blob's voltage.
 */
using UnityEngine;
using System.Collections;

public class BlobElectricity : MonoBehaviour
{
	public ParticleSystem emitter;
	public GameObject[] flashes;
	public GameObject lightningPlane;
	public float timeRangeMin;
	public float timeRangeMax;
	public float flashInterval;
	public GameObject SplatPrefab;
	private EffectGroup[] splatPool;
	private float targetTime;
	private float timer;
	private Transform trans;
	private BlobController bc;
	private int nextSplat;
	private BlobDrag blobDrag;
	private bool flashRunning;
	private bool started;
	public int SplatCount = 4;
	private float ammo = 20;

	void Start()
	{
		// OnEnable calls Start itself when it runs first, so this guard stops the pool from being
		// built a second time when Unity later calls Start.
		if(started)
			return;
		trans=this.transform;
		bc=SingleBehaviour<BlobController>.Instance;
		blobDrag=bc.GetBlobDrag();
		splatPool = new EffectGroup[SplatCount];
		for(int i=0;i<SplatCount;i++)
		{
			splatPool[i]=((GameObject) Instantiate(SplatPrefab)).GetComponent<EffectGroup>();
			splatPool[i].Stop();
		}
		nextSplat=0;
		AudioManager.PreLoad("electricSpark1");
		AudioManager.PreLoad("electricSpark2");
		flashRunning=false;
		started=true;
	}
	
	void OnEnable()
	{
		if(!started)
			Start();
		// The handlers are subscribed here and removed in OnDisable, so they only fire while the
		// aura is active.
		bc.OnBlobNormalCollision+=OnBlobNormalCollision;
		bc.GetBlobDrag().OnBlobTouch+=OnBlobTouch;
		Reset();
		// Spent ammo switched the aura off, so it is refilled when the aura comes on again.
		ammo=20;

	}
	
	void OnDisable()
	{
		bc.OnBlobNormalCollision-=OnBlobNormalCollision;
		bc.GetBlobDrag().OnBlobTouch-=OnBlobTouch;
		Reset();


	}

	void Reset()
	{
		timer=0;
		foreach(GameObject flash in flashes)
		{
			flash.SetActive(false);
		}
		lightningPlane.SetActive(false);
		flashRunning=false;
		// A flash stopped midway never reaches its own flashRunning=false, which is why it is
		// cleared above; otherwise Update would never time another flash.
		StopAllCoroutines();
	}



	void OnBlobTouch(Vector3 pos)
	{
		// The pool is used round-robin: with SplatCount 4, the fifth splat replays the first
		// effect.
		EffectGroup eg=splatPool[(nextSplat++)%SplatCount];
		eg.transform.position=pos;
		eg.Play();
		AudioManager.Play(Random.Range(0,2)==1?"electricSpark1":"electricSpark2",false);
	}

	void OnBlobNormalCollision(float strength,Vector2 normal,Vector3 pos)
	{
		// Contacts at the origin, or with strength under 0.01, make no spark; the rest are pushed
		// 0.3 units out along the contact normal.
		if(pos==Vector3.zero || strength<0.01f)
			return;
		EffectGroup eg=splatPool[(nextSplat++)%SplatCount];
		eg.transform.position=pos+new Vector3(normal.x,normal.y,0)*0.3f;
		eg.Play();
		AudioManager.Play(Random.Range(0,2)==1?"electricSpark1":"electricSpark2",false);
	}

	void Update()
	{
		float blobScale=bc.ShadowWidth/6f;
		trans.localScale=new Vector3(blobScale,blobScale,blobScale);
		if(!flashRunning)
		{
			timer+=Time.deltaTime;
			// targetTime starts at 0, so the first flash fires on the first Update.
			if(timer>=targetTime)
			{
				LightningGas();
				targetTime=Random.Range(timeRangeMin, timeRangeMax);
				timer=0;
			}
		}
		if(blobDrag.Draging)
		{
			audio.volume=1;
			audio.pitch=1.15f;
			emitter.startSize=4;
			emitter.emissionRate=30f;
			ammo-=Time.deltaTime*2f;
		}
		else
		{
			audio.volume=0.2f;
			audio.pitch=1;
			emitter.startSize=2;
			emitter.emissionRate=15;
			ammo-=Time.deltaTime*0.7f;
		}
		// 20 ammo lasts 10 s of dragging at 2 per second, or about 28.6 s idle at 0.7.
		// Deactivating the object runs OnDisable, which unsubscribes and resets.
		if(ammo<=0)
		{
			gameObject.SetActive(false);
			bc.StatusData.Voltage=0;
			SingleBehaviour<BlobFaceController>.Instance.DragIsTickeling=false;
		}
	}

	void LightningGas()
	{
		flashRunning=true;
		int flashIndex=Random.Range(0,flashes.Length);
		GameObject flash=flashes[flashIndex];
		StartCoroutine(ShowFlash(flash));
	}


	IEnumerator ShowFlash(GameObject flash)
	{
		flash.transform.Rotate(Vector3.forward*Random.Range(0f,360f));
		flash.SetActive(true);
		lightningPlane.SetActive(true);
		yield return new WaitForSeconds(flashInterval);
		// After the first interval the same flash turns a further 90 to 270 degrees for a second
		// interval, unless the object was deactivated meanwhile.
		if (gameObject.activeSelf)
		{
			flash.transform.Rotate(Vector3.forward*Random.Range(90f,270f));
			yield return new WaitForSeconds(flashInterval);
			flash.SetActive(false);
			lightningPlane.SetActive(false);
		}
		else
		{
			flash.SetActive(false);
			lightningPlane.SetActive(false);
			
		}
		flashRunning=false;
	}
}
