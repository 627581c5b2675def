/*
 * Snows from the blob for LifeTime seconds, giving the gas controller a snowness that falls from 1
 * toward 0, then stops emission on itself and its child particle systems.
 */
using UnityEngine;
public class BlobSnow : MonoBehaviour
{

	BlobController bc;
	Transform bct;
	public float LifeTime=20;
	float life;
	bool dead;
	ParticleSystem ps;

	void Start()
	{
		bc=SingleBehaviour<BlobController>.Instance;
		bct=bc.transform;
		
		transform.position+=bct.position;
		transform.parent=bct;
		ps=particleSystem;
		life=LifeTime;
		bc.blobGasController.SetSnowness(life/LifeTime);
	}


	void Update()
	{
		if(dead)
			return;
		bc.blobGasController.SetSnowness(life/LifeTime);
		life-=Time.deltaTime;
		if(life<=0)
		{
			dead=true;
			foreach(Transform t in transform)
			if(t.particleSystem!=null)
				t.particleSystem.enableEmission=false;
			ps.enableEmission=false;
			return;
		}
	}
}
