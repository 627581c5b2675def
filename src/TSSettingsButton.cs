/*
 * Fades the button's material through its "_Alpha" shader property. Show waits half a second, then
 * fades from 0 to 1; Hide fades from the current alpha to 0 at once. Each call stops any running
 * fade first, so the latest call wins.
 */
using UnityEngine;
using System.Collections;

public class TSSettingsButton : MonoBehaviour
{
	private Material mat;
	private float alpha;
	// Use this for initialization
	void Start()
	{
		mat = renderer.material;
		alpha = 0;
		mat.SetFloat("_Alpha", alpha);
	}
	
	public void Show()
	{
		if (!active)
			return;
		StopAllCoroutines();
		StartCoroutine(Fade(0.5f, 0, 1, Ease.CircEaseIn));
	}
	
	public void Hide()
	{
		if (!active)
			return;
		StopAllCoroutines();
		StartCoroutine(Fade(0, alpha, 0, Ease.CircEaseOut));
	}
	
	IEnumerator Fade(float delay, float from, float to, EaseDelegate ease)
	{
		if (delay != 0)
			yield return new WaitForSeconds(delay);
		
		float t = 0;
		float d = 0.42f;
		float c = to - from;
		alpha = from;
		
		mat.SetFloat("_Alpha", alpha);
		while (t < d) { 
			yield return new WaitForEndOfFrame ();
			t += Time.deltaTime;
			alpha = ease(t, from, c, d);
			mat.SetFloat("_Alpha", alpha);
		}
		// Snaps to the target because the last eased step may not land exactly on it.
		alpha = to;
		mat.SetFloat("_Alpha", alpha);
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
