/*
 * Each frame, sets the start size to the initial size times local x scale and the emission rate to
 * that scale.
 */
using UnityEngine;

public class ScaleParticles : MonoBehaviour
{
	Transform trans;
	ParticleSystem ps;
	float orgSize;

	void Start(){
		trans = transform;
		ps = particleSystem;
		orgSize = ps.startSize;
	}

	void Update ()
	{
		ps.startSize = orgSize*trans.localScale.x;
		ps.emissionRate = trans.localScale.x;
	}
}
