/*
 * Animates one evolution marker. Activate reparents it under a grid cell and places it at the
 * picked cell. Update then slides it to the cell centre and fades it in, and on already evolved
 * cells fades it back out after a pause. While clickable and not fading it blinks; Clicked either
 * shakes it with a throttled sound or plays a selection sound once.
 */
using UnityEngine;
using System.Collections;

public class EvolutionIcon : MonoBehaviour {
	
	public BlobEvoCondition BlobEvoCondition;
	public Renderer ClickableIndicator;

	Renderer[] renderers;
	Transform originalParentTransform;
	Quaternion originalRotation;

	float clickableIndicationTimer = 0;
	float transparencyTimer = 0;
	float fadeOutAfterTime = 1.2f;
	float fadeOutSpeed = 2.0f;

	[HideInInspector]
	public bool isClickable;

	bool isAtTargetPosition;
	bool willFadeOut;
	bool clickableHasBeenClicked;
	
	
	public string sound = "evoIconBurner";
	
	/// <summary>
	/// Starting at -1.5 lets the first click play its sound; after that the sound plays at most
	/// once per 1.5 seconds.
	/// </summary>
	float lastPlayedSoundTime = -1.5f;
	
	void Awake () {
		renderers = this.GetRequiredComponentsInChildren<Renderer>();

		originalParentTransform = transform.parent;
		originalRotation = Quaternion.Euler(0, 0, 0);
	}

	public void Activate (Transform parentTransform, Transform moveFromTransform, bool isNew) {
		EnableRenderers(true);

		// Only a change of parent restarts the slide and fade, so activating it again on the same
		// cell leaves the running animation alone.
		if ( transform.parent != parentTransform ) {
			transform.parent = parentTransform;
			transform.position = moveFromTransform.position;
			transform.localRotation = originalRotation;

			transparencyTimer = 0;
			isAtTargetPosition = false;
			willFadeOut = !isNew;
			clickableIndicationTimer = 0;
			UpdateClickIndication();
		}
	}

	public void DeActivate () {
		EnableRenderers(false);
		this.transform.parent = originalParentTransform;
	}

	void EnableRenderers (bool enable) {
		for (int i = 0; i < renderers.Length;i++) {
			renderers[i].enabled = enable;
		}
	}

	void Update () {
		Vector3 newPosition = Vector3.MoveTowards( transform.localPosition, Vector3.forward * -1.0f, Time.deltaTime*40.0f);
		newPosition.z = -3; // for render queue
		transform.localPosition = newPosition;
		
		if (isClickable && !willFadeOut) {
			UpdateClickIndication();
		}

		if (isAtTargetPosition && willFadeOut) {
			transparencyTimer -= Time.deltaTime*fadeOutSpeed;
		}else{
			transparencyTimer += Time.deltaTime*5;
			if ( ((Vector2)transform.localPosition).magnitude <= 0.01f ) {
				// With the defaults, 1 + 1.2*2 = 3.4. Falling 2 per second, the clamped alpha
				// stays 1 for 1.2 seconds and reaches 0 half a second later. Markers that don't
				// fade keep hitting this reset, which holds them fully opaque.
				transparencyTimer = 1+fadeOutAfterTime*fadeOutSpeed;
				isAtTargetPosition = true;
			}
		}
		SetTransparency(Mathf.Clamp01(transparencyTimer));
	}

	void UpdateClickIndication () {
		clickableIndicationTimer += Time.deltaTime;
		// The timer wraps every second: white for the first half, a slightly reddish tint for the
		// second.
		clickableIndicationTimer %= 1f;
		if (clickableIndicationTimer < 0.5f) {
			SetTint(Color.white);
		}else{
			SetTint( new Color(1, 0.9f, 0.9f, 1.0f ));
		}
	}

	void SetTint (Color color) {
		foreach (Renderer renderer in renderers) { 
			renderer.material.SetColor("_TintColor", color);
		}	
	}

	void SetTransparency (float alpha) {
		foreach (Renderer renderer in renderers) {
			// Only alpha is replaced. SetTint writes a full colour, so in Update the tint is set
			// first and this alpha then overrides it.
			Color color = renderer.material.GetColor("_TintColor");
			color.a = alpha;
			renderer.material.SetColor("_TintColor", color);
		}	
	}

	public void Clicked () {
		StopAllCoroutines();
		if (!isClickable) {
			StartCoroutine(Shaking());
			
			if (Time.timeSinceLevelLoad > lastPlayedSoundTime + 1.5f)
			{
				AudioManager.Play(sound);
				lastPlayedSoundTime = Time.timeSinceLevelLoad;
			}
		}
		else if (!clickableHasBeenClicked) {
			clickableHasBeenClicked = true;
			AudioManager.Play("selectTool");
		}
	}
	IEnumerator Shaking () {
		float duration = 1.0f;
		float t = 0;
		while (t < duration) {
			t+= Time.deltaTime;
			transform.localPosition += Vector3.up*Mathf.Sin(t*20.0f)*0.2f;
			yield return new WaitForEndOfFrame();
		}
	}
}
