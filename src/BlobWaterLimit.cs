/*
 * When the blob floats, moves a water line along a sine wave under the blob's x position and
 * pushes the blob up while it is below that line.
 */
using UnityEngine;

public class BlobWaterLimit : MonoBehaviour {
	BlobController bc;
	Transform trans;
	OscillatorController oc;
	public Vector3 RootPos;
	Transform bct;
	
	public float _Progress;
	public float _WaveLength;
	public float _WaveHeight;
	

	// Use this for initialization
	void Start () {
		bc = SingleBehaviour<BlobController>.Instance;
		bct = bc.transform;
		trans = transform;
		RootPos = trans.position;
		oc = SingleBehaviour<OscillatorController>.Instance;	
	}
	
	// Update is called once per frame
	void Update () {

		if(!bc.MainDescription.Floats)
			return;

		Vector3 center = RootPos;

		center.x = bct.position.x;
		center.y += Mathf.Sin((-center.x + _Progress) * _WaveLength) * _WaveHeight;
		trans.position = center;

		if(bct.position.y<trans.position.y){
			float low = trans.position.y - bct.position.y ;

			Vector2 force = bc.GetForce();

			// The upward push is twice the depth, capped at 4: a depth of 1.5 gives 3 and a depth
			// of 3 gives 4. The other force component is kept from GetForce.
			force.y = low * 2;
			if(force.y>4)
				force.y = 4;
			bc.ApplyForce(force);
		
		}
	}
}
