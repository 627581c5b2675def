/*
 * Ice shell that sits on the blob and breaks down under hits. Each hit lowers hp, swaps to a more
 * cracked mesh, and plays a pooled hit effect and a crack sound. At zero hp it hides the ice at
 * the end of the frame and calls bc.Unfrezz. Reset restores the first mesh and full hp, and does
 * nothing until Start has run.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BlobIceBlock : SingleBehaviour<BlobIceBlock>
{
	private Transform trans;
	private BlobController bc;
	private float hp;
	public float MaxHp=10;
	private int removeCount;
	private bool started;
	public Mesh[] iceMeshes;
	private MeshFilter mf;
	public GameObject HitEffectPrefab;
	public GameObject DieEffectPrefab;
	private GameObject[] hitEffects;
	private GameObject dieEffect;
	private int nextHitEffect;
	Renderer rend;

	void Start()
	{
		
		trans=transform;
		bc=SingleBehaviour<BlobController>.Instance;
		// The prefab's position is taken as an offset from the blob before the ice is parented to
		// it.
		trans.position+=bc.transform.position;
		trans.parent=bc.transform;
		mf=GetComponent<MeshFilter>();
		rend=renderer;
		hitEffects=new GameObject[10];
		for(int i=0;i<hitEffects.Length;i++)
			hitEffects[i]=Instantiate(HitEffectPrefab) as GameObject;
		dieEffect=Instantiate(DieEffectPrefab) as GameObject;
		nextHitEffect=0;
		started=true;
		Reset();
		AudioManager.PreLoad("iceCrack1");
		AudioManager.PreLoad("iceCrack2");
		AudioManager.PreLoad("iceCrack3");
		AudioManager.PreLoad("iceCrack4");
		AudioManager.PreLoad("iceBreak");
	}

	public void Reset()
	{
		if(!started)
			return;
		mf.mesh=iceMeshes[0];
		hp=MaxHp;
		rend.enabled=true;
	}

	public void Hit(Vector2 pos,float dmg,bool collisionWithWall=false)
	{
		hp-=dmg;
		if(hp<0)
			hp=0;
		// Remaining hp is mapped to a mesh from intact to broken: with 5 meshes and MaxHp 10, hp 6
		// gives 4 - round(2.4) = 2, and hp 0 gives the last mesh.
		int index=iceMeshes.Length-1-Mathf.RoundToInt((iceMeshes.Length-1)*(hp/MaxHp));
		Mesh mesh=iceMeshes[index];
		if(mf.mesh!=mesh)
			mf.mesh=mesh;
		if(hp<=0)
		{
			StartCoroutine(UnfrezzNextFrame());
			AudioManager.Play("iceBreak",false);
		}
		else
			AudioManager.Play("iceCrack"+Random.Range(1,5),Random.Range(0.8f,1.2f),1);
			
		// The pre-increment means the first hit uses slot 1; the 10 pooled effects are then reused
		// in turn.
		GameObject hitE=hitEffects[(++nextHitEffect)%hitEffects.Length];
		hitE.transform.position=new Vector3(pos.x,pos.y,trans.position.z+0.2f);
		hitE.GetComponent<EffectGroup>().Play();
	}

	IEnumerator UnfrezzNextFrame()
	{
		yield return new WaitForEndOfFrame();
		dieEffect.transform.position=trans.position;
		dieEffect.GetComponent<EffectGroup>().Play();
		rend.enabled=false;
		bc.Unfrezz();
	}
}
