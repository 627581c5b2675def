/*
 * Each method plays the particle system on the child with the given name.
 */
using UnityEngine;

public class FreezeSnap : MonoBehaviour {
	
	void Start () {
	}

	void PlayIceShatterFlash(){
		transform.FindChild("iceShatterFlash").particleSystem.Play();
	}

	void PlayIceShatterStart(){
		transform.FindChild("iceShatterStart").particleSystem.Play();
	}
}
