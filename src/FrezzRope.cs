/*
 * Makes this transform trail its child. Start records the offset to the child, and LateUpdate
 * eases the local position toward the child's position plus that offset at Speed per second.
 */
using UnityEngine;

public class FrezzRope : MonoBehaviour {

	public float Speed = 10;
	
	Transform trans;
	
    Transform child;

	Vector3 offset;
	
	Vector3 p;

	void Start () {

		trans = transform;

		// With several children the last one iterated is kept. At least one child must exist.
		foreach (Transform t in trans) child = t;

		offset = trans.localPosition - child.localPosition;

		p = trans.localPosition;
	}

	void LateUpdate () {

		Vector3 tarPos = child.localPosition + offset;

		p += (tarPos - p) * Speed * Time.deltaTime;

		trans.localPosition = p;
	}
}
