/*
 * Draws a full-screen coloured quad after the camera renders and animates its alpha, fading the
 * view in from a colour or out to one before loading a scene or quitting. The draw flag both
 * enables the quad in OnPostRender and blocks a new fade while one runs. OverrideFadeInColor is a
 * one-shot static switch consumed by the next StartFadeIn.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScreenFade : SingleBehaviour<ScreenFade> {
	public delegate void ScreenFadeDelegate();
	public event ScreenFadeDelegate OnFadeInDone;
	
	public Shader FadeShader;
	private Material fadeMaterial;
	private float alpha;
	private bool draw;
	
	private string sceneName;
	
	public static bool OverrideFadeInColor = false;
	public static Color OverrideColor = Color.black;
	
	void Awake() {
		fadeMaterial = new Material(FadeShader);
		fadeMaterial.color = new Color(0, 0, 0, 1);
		draw = false;
	}
	
	public void StartFadeIn(Color color) {
		// Ignored while any fade is still drawing.
		if(draw) return;
		alpha = 1f;
		draw = true;
		if(OverrideFadeInColor) {
			OverrideFadeInColor = false;
			color = OverrideColor;
		}
		color.a = alpha;
		fadeMaterial.color = color;
		StartCoroutine(FadeIn());
	}
	
	private IEnumerator FadeIn() {
		float t = 0;
		float b = 1;
		float c = -1;
		float d = 0.8f;
		float p = 0;
		// Alpha takes the eased value from start 1 with change -1 over 0.8; the loop runs until
		// alpha goes negative.
		while(alpha >= 0) {
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
			p = Ease.SineEaseIn(t,b,c,d);
			alpha = p;
		}
		alpha = 0;
		yield return new WaitForEndOfFrame();
		draw = false;
		if(OnFadeInDone != null) OnFadeInDone();
	}
	
	public void StartFadeOut(string sceneName, Color color) {
		if(draw) return;
		this.sceneName = sceneName;
		color.a = alpha;
		fadeMaterial.color = color;
		alpha = 0;
		draw = true;
		StartCoroutine(FadeOut());
	}
	
	private IEnumerator FadeOut() {
		float t = 0;
		float b = 0;
		float c = 1;
		float d = 0.8f;
		float p = 0;
		// Unlike FadeIn, the eased value is added to alpha each frame rather than assigned, and
		// time advances at half speed.
		while(alpha <= 1f) {
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime*0.5f;
			p = Ease.SineEaseIn(t,b,c,d);
			alpha += p;
		}
		alpha = 1;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The scene name "Quit" exits the application instead of loading a level.
		if(sceneName.CompareTo("Quit") == 0) {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Application.Quit();
			yield return null;
		} else {
			Application.LoadLevel(sceneName);
		}
		
		AudioManager.Clear();
		System.GC.Collect();
	}
	
	void OnPostRender() {
		if(draw) DrawScreenQuad(alpha);
	}
	
	private void DrawScreenQuad(float alpha) {
		float depth = 0;	
		fadeMaterial.SetPass(0);
		Color c = fadeMaterial.color;
		c.a = alpha;
		fadeMaterial.color = c;
		GL.PushMatrix();
		GL.LoadPixelMatrix();
		GL.Viewport(new Rect(0,0,Screen.width,Screen.height));
		GL.Begin(GL.QUADS);
		GL.Vertex3(0.0f, 0.0f, depth);
		GL.Vertex3(0.0f, Screen.height, depth);
		GL.Vertex3(Screen.width, Screen.height, depth);
		GL.Vertex3(Screen.width, 0.0f, depth);
		GL.End();
		GL.PopMatrix();  
	}
}
