/*
 * While the oscillator voltage is above 0.2, pushes the blob each frame toward this object's
 * starting position, jittered sideways. For example, voltage 0.5 gives a force scale of 5 and up
 * to ±1 of jitter.
 */
using UnityEngine;

public class BlobMagnet : MonoBehaviour {
	BlobController bc;
	Transform trans;
	OscillatorController oc;
	Vector3 orgPos;
	// Use this for initialization
	
	void Start () {
		bc = SingleBehaviour<BlobController>.Instance;
		trans = transform;
		orgPos = trans.position;
		oc = SingleBehaviour<OscillatorController>.Instance;

	}

	void Update () {
		float s = 10f * oc.Voltage;
		if(oc.Voltage > 0.2f){

			Vector3 origin = orgPos;
			origin.x += Random.RandomRange(-1f,1f)*2f *oc.Voltage;

			bc.ApplyForce((origin - bc.transform.position) * s);
		}
	}
}
