/*
 * Drives a physics body toward a point one unit above or below its start: up while the blob is
 * below that start, down otherwise.
 */
using System;
using UnityEngine;

public class LabShelfCollider : MonoBehaviour {
	private Transform bct;
	private Transform trans;
	private IntPtr body;
	
	private Vector3 upPos;
	private Vector3 downPos;
	private Vector3 orgPos;
	
	void Start () {
		float di = 1f;
		
		bct = SingleBehaviour<BlobController>.Instance.transform;
		trans = transform;
		orgPos = trans.position;
		
		upPos = trans.position;
		upPos.y += di;
		downPos = trans.position;
		downPos.y -= di;
		
		GetComponent<B2DShape>().Start();
		body = GetComponent<B2DBody>().body;
	}
	
	void Update () {
		Vector2 vel = bct.position - orgPos;
		
		if (vel.y < 0f) {
			vel = upPos - trans.position;
		}else {
			vel = downPos - trans.position;
		}
		
		
		// Speed is thirty times the remaining distance, e.g. 30 at the start, so the body slows as
		// it nears the end.
		vel.y *= 30f;
		vel.x = 0f;
		
		NativeBox2D.API.SetLinearVelocity(body, vel);
		
	}
}
