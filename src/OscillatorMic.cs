/*
 * Turns presses and releases of the required STColliderButton into mic feedback. A press plays one
 * of two preloaded tap sounds, chosen by MicActive. A release raises OnOscillatorMic unless an in
 * or out animation is still inside its 0.3 s timer. Activate and Unactivate switch MicActive, play
 * the matching animation and restart that timer, and calling either one again in the same state
 * does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(STColliderButton))]
public class OscillatorMic : SingleBehaviour<OscillatorMic> 
{
	public float ShadowAlpha = 1;
	public MeshRenderer ShadowRenderer;
	public Animation anim;

	public delegate void OscillatorMicDelegate();
	public event OscillatorMicDelegate OnOscillatorMic;

	private Transform trans;
	private Vector3 orgScale;
	
	private STColliderButton btn;

	[HideInInspector]
	public bool MicActive = false;
	
	private float orgShadowAlpha;

	private float animationTimer;
	
	void Start () 
	{
		btn = GetComponent<STColliderButton>();
		trans = transform;
		orgScale = trans.localScale;
		
		btn.OnSTColliderButtonRelease += OnSTColliderButtonRelease;
		btn.OnSTColliderButtonPress += OnSTColliderButtonPress;
		
		orgShadowAlpha = ShadowRenderer.material.color.a;
		
		AudioManager.PreLoad("microphoneTap1");
		AudioManager.PreLoad("microphoneTap2");
	}

	void OnSTColliderButtonRelease(STColliderButton button)
	{
		// A release is ignored while animationTimer is positive, so taps during the 0.3 s
		// transition raise no event.
		if(OnOscillatorMic != null && animationTimer <= 0)
			OnOscillatorMic();
	}
	
	void OnSTColliderButtonPress(STColliderButton button)
	{
		string name = MicActive ? "microphoneTap1" : "microphoneTap2";
		// The integer Random.Range(0, 2) returns 0 or 1, so the pitch is either 1 or 0.98.
		AudioManager.Play(name, 1-Random.Range(0, 2)*0.02f, 1.0f);
	}

	void Update () 
	{
		if(animationTimer > 0)
			animationTimer -= Time.deltaTime;
	}
	
	public void Activate()
	{
		if(MicActive)
			return;
		MicActive = true;
		
		anim.Play("micAnimation");
		animationTimer = 0.3f;
	}
	
	internal void Unactivate()
	{
		if(!MicActive)
			return;
		MicActive = false;
		
		anim.Play("micAnimationOut");
		animationTimer = 0.3f;
	}
}
