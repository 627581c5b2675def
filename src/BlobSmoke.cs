/*
 * A smoke emitter that attaches to the blob and lives for a set distance of blob travel rather
 * than a set time. Each frame it subtracts the distance moved and recolours the particles. When
 * the budget runs out it stops emitting, waits one particle lifetime and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class BlobSmoke : MonoBehaviour {

	private BlobController bc;

	public bool GasSmoke = false;

	public float DistanceLife = 200;

	float life;

	ParticleSystem ps;

	/** Blob Center **/
	Transform bct;

	/**
	 * Last pos thats only used to Calculate the distance 
	 * between the path length
	 **/
	Vector3 blobLastPos;

	bool dead = false;

	void Start () {
		bc = SingleBehaviour<BlobController>.Instance;
		bct = bc.transform;
		transform.position += bct.position;
		transform.parent = bct;
		ps = particleSystem;

		life = DistanceLife;

		blobLastPos = bct.position;
	}



	void Update () {

		// Once dying, this keeps KillMe from starting again.
		if(dead)
			return;
	
		life -= (blobLastPos - bct.position).magnitude;
		blobLastPos = bct.position;

		ps.startColor = !GasSmoke?bc.SmokeColor: bc.MainDescription.GasColor;



		if(life <= 0)
		{
			StartCoroutine(KillMe());
		}

	}


	IEnumerator KillMe()
	{
		ps.emissionRate = 0;
		dead = true;
		yield return new WaitForSeconds(ps.startLifetime);
		gameObject.SetActive(false);
	}
}
