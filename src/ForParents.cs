/*
 * Fades this object's material "_Alpha" in and out, and deactivates the object at start when the
 * parents preference is stored as 0. Show waits for a delay and then fades from 0 to 1. Hide fades
 * from the current alpha to 0. Each of them stops any running fade first, so only one coroutine
 * writes alpha at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelreDor;

public class ForParents : MonoBehaviour 
{
	private Material mat;
	
	private float alpha = 0;
	
	void Start () 
	{
		mat = renderer.material;
		alpha = 0;
		mat.SetFloat("_Alpha", alpha);
		
		// The object stays active when the key is absent, so it is hidden only by an explicit
		// stored 0.
		if(PlayerPrefs.HasKey(Parents.ParentsPrefsKey) && PlayerPrefs.GetInt(Parents.ParentsPrefsKey) == 0)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Show(float delay = 0.5f)
	{
		if(!this.active)
			return;
		
		StopAllCoroutines();
		StartCoroutine(Fade(delay, 0, 1, Ease.CircEaseIn));
	}
	
	public void Hide()
	{
		if(!this.active)
			return;
		
		StopAllCoroutines();
		StartCoroutine(Fade(0, alpha, 0, Ease.CircEaseOut));
	}
	
	IEnumerator Fade(float delay, float from, float to, EaseDelegate ease)
	{
		if(delay != 0)
			yield return new WaitForSeconds(delay);
		
		float t = 0;
		// The fade length is fixed at 0.42 s. The last frame usually overshoots t, so alpha is set
		// exactly to the target after the loop.
		float d = 0.42f;
		float c = to - from;
		alpha = from;
		mat.SetFloat("_Alpha", alpha);
		
		while(t < d)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
			alpha = ease(t, from, c, d);
			mat.SetFloat("_Alpha", alpha);
		}
		
		alpha = to;
		mat.SetFloat("_Alpha", alpha);
	}
	
	void Update () 
	{
	
	}
}
