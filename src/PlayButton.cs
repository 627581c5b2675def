/*
 * After introDelay seconds, shows the renderer and scales the button from 1.6 toward its original
 * x scale with an elastic ease, then raises OnPlayButtonIntroDone. Once the intro is done, Update
 * eases the scale toward orgScale-0.4 while the button is held and not inactivated. It skips this
 * while ParentalLock.visible is set. introDelay is not serialized, so a different wait has to be
 * assigned before Start runs.
 */
using UnityEngine;
using System.Collections;

public class PlayButton : SingleBehaviour<PlayButton> 
{
	public delegate void PlayButtonDelegate();
	public event PlayButtonDelegate OnPlayButtonIntroDone;

	private Transform trans;
	private Renderer rend;
	private float orgScale;
	private STColliderButton btn;
	[System.NonSerialized]
	public float introDelay = 1;
	private bool introDone = false;
	private bool inactivated = false;
	
	void Start ()
	{
		rend = renderer;
		trans = transform;
		orgScale = trans.localScale.x;
		introDone = false;
		StartCoroutine(Intro());
		
		btn = GetComponent<STColliderButton>();
	}

	IEnumerator Intro()
	{
		yield return new WaitForSeconds(introDelay);
		rend.enabled = true;
		
		float t = 0;
		float d = 1.2f;
		// Only half of the 1.2 s ease duration is played (0.6 s); the scale is then snapped to
		// orgScale.
		while(t < d*0.5f)
		{
			t += Time.deltaTime;
			float begin = 1.6f;
			float s = Ease.ElasticEaseOut(t, begin, orgScale-begin, d);
			trans.localScale = new Vector3(s,s,s);
			yield return new WaitForEndOfFrame();
		}
		trans.localScale = new Vector3(orgScale,orgScale,orgScale);
		introDone = true;
		
		inactivated = false;
		
		if(OnPlayButtonIntroDone != null)
			OnPlayButtonIntroDone();
	}
	
	void Update () 
	{
		if(ParentalLock.visible)
			return;
			
		if(!introDone)
			return;
			
		float s = trans.localScale.x;
		// Moves 30% of the remaining gap each frame. For example, with orgScale 1 and the button
		// held, the target is 0.6 and the scale goes from 1 to 1 + (0.6-1)*0.3 = 0.88.
		s += ( (btn.IsDown && !inactivated ? orgScale-0.4f : orgScale) - s  )*0.3f;
		trans.localScale = new Vector3(s,s,s);
	}
	
	internal void Inactivate()
	{
		inactivated = true;
	}
}
