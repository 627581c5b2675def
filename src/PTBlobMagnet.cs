using UnityEngine;

public class PTBlobMagnet : MonoBehaviour {
	private BlobController bc;
	private Transform trans;
	private Vector3 orgPos;
	// Use this for initialization
	void Start () {
		bc = SingleBehaviour<BlobController>.Instance;
		trans = transform;
		orgPos = trans.position;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pulls the blob toward this object's starting position with strength 10 times the offset.
		Vector2 force =  (orgPos-bc.transform.position)*10f;
		// No force is applied beyond a magnitude of 100, which is a distance greater than 10
		// units.
		if(force.magnitude>100f)return;
		bc.ApplyForce(force);
	}
}
