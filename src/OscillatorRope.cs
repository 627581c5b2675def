/*
 * Makes this object trail its child, keeping the offset between them that was captured in Start,
 * with lag set by Percent and Speed.
 */
using UnityEngine;

public class OscillatorRope : MonoBehaviour 
{
	public float Percent = 1;
	public float Speed = 10;
	public Transform child;
	
	private Vector3 offset;
	private Vector3 p;
	private Transform trans;
	
	void Start () 
	{
		trans = transform;
		offset = trans.position - child.position;
		p = trans.position;
	}
	
	void LateUpdate () 
	{
		Vector3 n = child.position + offset;
		Vector3 to = Vector3.Lerp(p, n, Percent);
		// Closes a Speed*deltaTime share of the gap each frame. For example, Speed 10 at 60 fps
		// moves about 0.17 of the way; a factor above 1 passes the target.
		p= p + (to - p)* (Speed * Time.deltaTime);
		trans.position = p;
	}
}
