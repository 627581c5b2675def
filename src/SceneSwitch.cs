/*
 * Fades the screen in when a scene starts and out before the next scene loads, drawing a
 * full-screen quad after the camera renders while the camera moves. Faiding blocks a second fade
 * while one is running. Two static flags carry state across a level load: SkipNextFadeIn
 * suppresses one fade-in, and wasWhiteFalg makes the next fade-in start from white after
 * StartFaidOutWhite.
 */
using System;
using UnityEngine;
using System.Collections;

public class SceneSwitch : SingleBehaviour<SceneSwitch>
{
	public Shader FaidShader;
	public bool AnimateCamera = true;
	public bool IntroZoomsOut;
	Material faidMaterial;
	
	[HideInInspector]
	static public bool SkipNextFadeIn = false;
	float blackAlpha;
	bool draw;
	[HideInInspector]
	public bool Faiding;
	
	public Transform MainCamera;
	
	void Awake()
	{
		faidMaterial = new Material(FaidShader);
		faidMaterial.color = new Color(0,0,0,1);
		if(MainCamera == null)
		{
			MainCamera = transform;
		}
		
		if(!SkipNextFadeIn)
		{
			if(wasWhiteFalg)
			{
				faidMaterial.color = new Color(1,1,1,1);
			}
			StartFaidIn();
		}
		else
		{
			// Cleared so that only the one following scene skips its fade-in.
			SkipNextFadeIn = false;
			faidMaterial.color = new Color(0,0,0,0);
		}
		wasWhiteFalg = false;
	}
	
	Vector3 startPos;
	Vector3 endPos;
	
	public void StartFaidIn()
	{
		if(Faiding)
			return;
		if(IntroZoomsOut)
		{
			// The camera starts 8 units further along +z and travels back to where it is now. A
			// camera at z -10 starts at -2 here, or at -18 in the other branch.
			endPos = MainCamera.position;
			startPos = new Vector3(endPos.x,endPos.y,endPos.z + 8);
		}
		else
		{
			endPos = MainCamera.position;
			startPos = new Vector3(endPos.x,endPos.y,endPos.z - 8);
		}

		Faiding =true;
		blackAlpha = 1;
		draw = true;
		StartCoroutine(FaidIn());
	}
	
	string sceneName;
	public void StartFaidOut(string sceneName, Vector3 target)
	{
		if(Faiding)
			return;
		this.sceneName = sceneName;
		if(IntroZoomsOut)
		{
			startPos = MainCamera.position;
			endPos = target;
		}
		else
		{
			startPos = MainCamera.position;
			endPos = new Vector3(startPos.x,startPos.y,startPos.z - 8);
		}
		Faiding = true;
		blackAlpha = 0;
		draw = true;
		StartCoroutine(FaidOut());
	}
	
	public void StartFaidOutWhite(string sceneName)
	{
		// Sets a white colour with alpha 0 before the fade starts; ignored while a fade runs.
		if(Faiding)
			return;
		faidMaterial.color = new Color(1,1,1,0);
		StartFaidOut(sceneName,Vector3.zero);
		// Set after the fade has started. The static flag survives the level load and is read by
		// the next scene's Awake.
		wasWhiteFalg = true;
	}
	
	public bool ForceCongratulations = false;
	
	IEnumerator FaidIn()
	{
		float t = 0;
		while(blackAlpha >= 0)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
			float p = Ease.SineEaseIn(t,1,-1,0.8f);
			
			blackAlpha = p;
			if(AnimateCamera)
			{
				// Lerp clamps its factor, so the camera reaches endPos once t reaches 0.8 seconds,
				// even if the loop keeps running.
				MainCamera.position = Vector3.Lerp(startPos, endPos, t/0.8f);
			}
		}
		blackAlpha = 0;
		yield return new WaitForEndOfFrame();
		draw = false;
		Faiding = false;
		faidMaterial.color = new Color(0,0,0,0);
	}
	
	IEnumerator FaidOut()
	{
		float t = 0;
		while(blackAlpha <= 1)
		{
			yield return new WaitForEndOfFrame();
			// Time is halved here, so t reaches 0.8 only after 1.6 real seconds.
			t += Time.deltaTime*0.5f;
			float p = Ease.SineEaseIn(t,0,1,0.8f);
			blackAlpha = p;
			
			if(AnimateCamera)
			{
				float c = Ease.ExpoEaseOut(t,0,1,0.8f);
				// Only x and y are eased here. z is then overwritten with a linear step that
				// arrives when t is 0.6, which is about 1.2 real seconds.
				Vector3 pos = Vector2.Lerp(startPos, endPos, c);
				pos.z = Mathf.Lerp(startPos.z,endPos.z,t/0.6f);
				MainCamera.position = pos;
			}

		}
		blackAlpha = 1;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Application.LoadLevel(ForceCongratulations ? "Congratulations" : sceneName);	
		AudioManager.Clear();
		System.GC.Collect();		

		draw = false;
		Faiding	= false;
	}
	
	static bool wasWhiteFalg;
	
	void OnPostRender()
	{
		// Unity calls OnPostRender on scripts attached to a camera, so the overlay appears only
		// when this component sits on the rendering camera.
		if(draw)
		{
			DrawScreenQuad(blackAlpha);
		}
	}
	
	void DrawScreenQuad(float alpha)
	{
		float z = 0.0f;
		 
		// Set the current material to be the one used for the screen render.
		faidMaterial.SetPass(0);
		
		// Keeps the current black or white tint and replaces only its alpha.
		Color c = faidMaterial.color;
		c.a = alpha;
		faidMaterial.color = c;
		// Set projection matrix to be orthogonal, see documentation for pr ojection matrix used
		GL.PushMatrix();
		GL.LoadPixelMatrix();
		GL.Viewport(new Rect(0,0,Screen.width, Screen.height));
		// Draw 4 corners of screen in pixel space
		GL.Begin(GL.QUADS);
		GL.Vertex3(0.0f, 0.0f, z);
		GL.Vertex3(0.0f, Screen.height, z);
		GL.Vertex3(Screen.width, Screen.height, z);
		GL.Vertex3(Screen.width, 0.0f, z);
		GL.End();
		GL.PopMatrix();
		
	}
}
