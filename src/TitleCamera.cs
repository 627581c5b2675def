/*
 * Plays the camera's intro clip, crossfades into the looping clip over the intro's length, and
 * raises OnIntroDone once that length has passed.
 */
using UnityEngine;
using System.Collections;

public class TitleCamera : SingleBehaviour<TitleCamera> {
	
	public delegate void TitleCameraDelegate();
	public event TitleCameraDelegate OnIntroDone;
	
	private Animation anim;
	private bool introDone;
	
	void Start() {
		anim = animation;
		introDone = false;
		StartCoroutine(PlayIntro());
	}
	
	private IEnumerator PlayIntro() {
		float l = anim.GetClip("StartCamIntro").length;
		
		anim.Play("StartCamIntro");
		anim.CrossFade("StartCamLoop",l);
		
		yield return new WaitForSeconds(l);
		
		introDone = true;
		if(OnIntroDone != null) OnIntroDone();
	}
	
	void Update () {
	
	}
}
