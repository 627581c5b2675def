/*
 * Each frame pulls the BlobController toward this object's starting position, with a force of
 * twice the offset and its x part scaled by Xfactor.
 */
using UnityEngine;

public class MixerBlobMagnet : MonoBehaviour
{
	private BlobController bc;
	private Transform trans;
	
	private Vector3 orgPos;
	
	[HideInInspector]
	public float Xfactor = 1f;
	
	void Start ()
	{
		bc = BlobController.Instance;
		trans = transform;
		orgPos = trans.position;
	}
	
	void Update ()
	{	
		Vector2 force = orgPos - bc.transform.position;
		force.x *= Xfactor;
		
		bc.ApplyForce(force * 2);
	}
}
