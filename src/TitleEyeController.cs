/*
 * Animates sets of eyes and eyelids; Eyes and the saved position arrays share indices. While a
 * touch is held, and for 1.2 seconds after release, each eye eases toward the touch; otherwise all
 * eyes drift toward a random direction picked every 0.4 to 2 seconds. Lids blink on a timer.
 * Sleepy stops the eyes looking up and leaves upper lids still unless Surprise has been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleEyeController : MultiBehaviour<TitleEyeController> {
	public Transform[] Eyes;
	public Transform[] LowerLids;
	public Transform[] UpperLids;
	
	public bool Sleepy = false;
	
	private STTouch touch;
	private Vector3[] orgEyesPos;
	private Vector3[] orgEyesLocalPos;
	private float touchTimer;
	
	// eye center
	private Vector3 touchPos;
	
	private float eyeDirTimer;
	// eye focus
	private Vector3 eyeDir;
	
	private Vector3[] lowerOrgPos;
	private Vector3[] upperOrgPos;
	private bool blink;
	private float blinkTimer;
	private bool Surprised = false;
	
	void Start(){
		SimplyTouch.Instance.OnTouch += new SimplyTouch.OnTouchDelegate(OnTouch);
		
		orgEyesPos = new Vector3[Eyes.Length];
		orgEyesLocalPos = new Vector3[Eyes.Length];
		int n = 0;
		foreach(Transform tr in Eyes){
			orgEyesPos[n] = tr.position;
			orgEyesLocalPos[n] = tr.localPosition;
			n++;
		}
		
		lowerOrgPos = new Vector3[LowerLids.Length];
		n = 0;
		foreach(Transform tr in LowerLids){
			lowerOrgPos[n] = tr.localPosition;
			n++;
		}
		
		upperOrgPos = new Vector3[UpperLids.Length];
		n = 0;
		foreach(Transform tr in UpperLids){
			upperOrgPos[n] = tr.localPosition;
			n++;
		}
	}
	
	/// <summary>
	/// Takes the last touch of the first batch and then follows only that touch until it is
	/// released or force released.
	/// </summary>
	void OnTouch(List<STTouch> touches){
		if(touch == null){
			foreach(STTouch t in touches){
				touch = t;
				touchPos = touch.ScreenPositionAtDepthOnPlane(0);
			}
		}else{
			touchPos = touch.ScreenPositionAtDepthOnPlane(0);
			if(touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease){
				touch = null;
			}
		}
	}
	
	void Update () {
		
		// update eye direction
		if(touch != null){
			touchTimer = 1.2f;
		}else{
			touchTimer -= Time.deltaTime;
		}
		
		int n = 0;
		if(touchTimer >= 0){
			foreach(Transform eye in Eyes){
				// to target
				Vector3 vectorTo = eye.TransformDirection(touchPos - orgEyesPos[n]);
				Vector3 dir = vectorTo.normalized * .25f;
				
				if(Sleepy && dir.y > 0)
					dir.y = 0;
				
				Vector3 pos = eye.localPosition;
				pos = pos + ((orgEyesLocalPos[n] + dir - pos) * .30f);
				pos.z = eye.localPosition.z;
				eye.localPosition = pos;
				n++;
			}
		}else{
			eyeDirTimer -= Time.deltaTime;
			if(eyeDirTimer <= 0){
				eyeDirTimer =  Random.RandomRange(.4f,2.0f);
				float angle = Random.RandomRange(0,Mathf.PI*2f);
				eyeDir = new Vector3(Mathf.Sin(angle),Mathf.Cos(angle),0)*.25f;
				if(Sleepy && eyeDir.y > 0)
					eyeDir.y = 0;
			}
			foreach(Transform eye in Eyes){
				Vector3 pos = eye.localPosition;
				pos = pos + ((orgEyesLocalPos[n] + eyeDir - pos) * .1f);
				pos.z = eye.localPosition.z;
				eye.localPosition = pos;
				n++;
			}
		}
		
		// update eyelids
		blinkTimer -= Time.deltaTime;
		if(blinkTimer <= 0){
			// Alternates an open phase of 1.8 to 5 seconds with a closed phase of 0.12 seconds.
			blinkTimer = blink?Random.RandomRange(1.8f,5):.12f;
			blink = !blink;
		}
		n = 0;
		foreach(Transform l in LowerLids){
			Vector3 pos = l.localPosition;
			float targetY = blink?.5f:0;
			pos.y += (lowerOrgPos[n].y + targetY - pos.y) * .4f;
			l.localPosition = pos;
			n++;
		}
		
		if(!Sleepy || (Sleepy && Surprised)){
			n = 0;
			foreach(Transform u in UpperLids){
				Vector3 pos = u.localPosition;
				// When Sleepy and Surprised, the upper lids rise by 0.5 instead of resting.
				float targetY = blink?-.5f:(Sleepy && Surprised)?.5f:0;
				pos.y += (upperOrgPos[n].y + targetY - pos.y) * .4f;
				u.localPosition = pos;
				n++;
			}
		}
	}
	
	/// <summary>
	/// Pushes both timers to 1000 seconds so the lids stay open and the eyes keep aiming at the
	/// last touch position, and stops listening for touches.
	/// </summary>
	public void Surprise(){
		Surprised = true;
		blink = false;
		blinkTimer = 1000;
		touchTimer = 1000;
		SimplyTouch.Instance.OnTouch -= new SimplyTouch.OnTouchDelegate(OnTouch);
	}
}
