/*
 * Runs a back button that plays intro and outro animations and raises OnBackButton when it is
 * released or when Escape is pressed while the button has listeners. Activate runs from Start or
 * from SetActive(true) and picks an intro. A home button jumps straight to the intro's final pose
 * and waits one second. Any other button hooks its press, cancel and release handlers once the
 * intro nearly ends. A release unhooks those handlers, so they come back only through another
 * activation. A blob evolution sets the flipped state, which switches every clip to its flip
 * variant, and recomputes whether the idle hint should play.
 */
using UnityEngine;
using System.Collections;

public class BackButton : SingleBehaviour<BackButton> {
	
	public delegate void BackButtonDelegate();
	public event BackButtonDelegate OnBackButton;
	
	STColliderButton btn;
	
	Animation anim;
	
	bool pressed = false;
	float pushBack = 0;
	float appliedPushBack = 0;
	
	Transform trans;
	
	bool fliped = false;

	public BlobEvoCondition BlobEvoHintCondition;

	public bool IsHomeButton = false;
	bool showHint = false;
	bool hinting = false;
	float hintTimer = 0;

	float HINT_LIMIT = 20;

	bool idle = false;
	
	void Start () {
		
		AudioManager.PreLoad("backButton");
		
		btn = GetComponent<STColliderButton>();
		
		anim = animation;
		
		trans = transform;

		if(SingleBehaviour<BlobController>.Instance !=null)
			SingleBehaviour<BlobController>.Instance.OnBlobEvo += OnBlobEvo;
		
		// The hint is wanted only when the condition is not OFF and either no BlobController
		// exists or the blob lacks the evolution for that condition.
		showHint = (SingleBehaviour<BlobController>.Instance == null || !SingleBehaviour<BlobController>.Instance.GotEvolutionForCondition(BlobEvoHintCondition)) && BlobEvoHintCondition != BlobEvoCondition.OFF;
        Activate();
	}
	
	void OnBlobEvo(BlobDescription bd) {
		fliped = true;

		// While the button is enabled, the flip clip is queued to run after any intro that is
		// still playing.
		if (btn.enabled)
			StartCoroutine(CheckForFlippingAfterActivation());

		showHint = !SingleBehaviour<BlobController>.Instance.GotEvolutionForCondition(BlobEvoHintCondition) && BlobEvoHintCondition != BlobEvoCondition.OFF;
	}
	
	void OnRelease(STColliderButton button) {
		
		if(OnBackButton !=null) OnBackButton();
		
		string clip = fliped ? "BackButtonFlipOutro" : "BackButtonOutro";
		
		anim.Play(clip);
		
		AudioManager.Play("backButton", false);
		
		pressed = false;
		
		btn.OnSTColliderButtonPress -= OnPress;
		btn.OnSTColliderButtonCancel -= OnCancel;
		btn.OnSTColliderButtonRelease -= OnRelease;
		idle = false;
	}

	void OnCancel(STColliderButton button) {
		pressed = false;
	}

	void OnPress(STColliderButton button) {
		pressed = true;
	}

	void Update() {
		
		if (showHint && idle) {
			hintTimer += Time.deltaTime;
			// The hint plays each time the button has sat idle for HINT_LIMIT (20) seconds.
			if (hintTimer >= HINT_LIMIT && !hinting) { 
				string clip = fliped ? "BackButtonFlipHint" : "BackButtonHint";
				anim.Play(clip);
				hintTimer = 0;
			}
		} else {
			hintTimer = 0;
		}
		
		// Escape goes through the same release path as a tap, gated by btn.GotListeners().
		if (Input.GetKeyDown(KeyCode.Escape) && btn.GotListeners()) {
			OnRelease(btn);
		}

    }
	
	void LateUpdate() {
		// Eases pushBack toward -25 while pressed and toward 0 otherwise. Pressing from rest gives
		// -10, then -16, then -19.6, so it closes 40% of the gap each frame. After release it
		// loses only 5% per frame, so it springs back slowly.
		pushBack += ((pressed ? -25 : 0) - pushBack) * (pressed ? 0.4f : 0.05f);
		Vector3 rot = trans.localEulerAngles;
		// Only the change since the last LateUpdate is added, so the angle carries pushBack once.
		rot.y += pushBack - appliedPushBack;
		appliedPushBack = pushBack;
		trans.localEulerAngles = rot;
    }

	public void SetActive(bool active) {
		// Returns early when the state is unchanged, so repeated calls do not restart the intro
		// coroutines or replay the deactivate clip.
		if (btn.enabled == active)
			return;
		
		btn.enabled = active;
		
		if (active) {
			Activate();
		} else {
			Deactivate();
		}
    }
	
	void Activate() {
		pressed = false;
		pushBack = 0;

		if (IsHomeButton) {
			// A home button does not play a visible intro. It shows the intro's end pose and takes
			// input after 1 second.
			StartCoroutine (ActivateAfterTime(1));
		} else if (fliped) {
			anim.Play("BackButtonFlipIntro");
			
			StartCoroutine(ActivateAfterIntro("BackButtonFlipIntro"));
		} else {
			anim.Play("BackButtonIntro");

			StartCoroutine(CheckForFlippingAfterActivation());
			
			StartCoroutine(ActivateAfterIntro("BackButtonIntro"));
		}
	}

	IEnumerator ActivateAfterTime (float time) {
		anim.Play("BackButtonIntro");
		// Setting the clip time to its length shows the last frame of the intro at once.
		anim["BackButtonIntro"].time = anim["BackButtonIntro"].length;
		
		yield return new WaitForSeconds(time);
		
		btn.OnSTColliderButtonPress += OnPress;
		btn.OnSTColliderButtonCancel += OnCancel;
		btn.OnSTColliderButtonRelease += OnRelease;
		
		idle = true;
    }
	
	IEnumerator ActivateAfterIntro(string clipName) {

		// Waits until the clip stops or passes 99% of its length, whichever comes first.
		while (anim.IsPlaying(clipName) && anim[clipName].normalizedTime < 0.99f) {
			yield return new WaitForEndOfFrame();
		}

		btn.OnSTColliderButtonPress += OnPress;
		btn.OnSTColliderButtonCancel += OnCancel;
		btn.OnSTColliderButtonRelease += OnRelease;

		idle = true;
	}
	
	void Deactivate() {
		// A pending intro wait would hook the handlers again.
		StopAllCoroutines();
		btn.OnSTColliderButtonPress -= OnPress;
		btn.OnSTColliderButtonCancel -= OnCancel;
		btn.OnSTColliderButtonRelease -= OnRelease;
		
		pressed = false;
		pushBack = 0;
		
		idle = false;
		
		anim.Play(fliped ? "BackButtonFlippedDeactivate" : "BackButtonDeactivate");
	}
	
	/// <summary>
	/// After the unflipped intro, plays the flip clip if an evolution happened while the intro was
	/// running.
	/// </summary>
	IEnumerator CheckForFlippingAfterActivation () {
		
		while (anim.IsPlaying("BackButtonIntro") && anim["BackButtonIntro"].normalizedTime < 0.99f) {
			yield return new WaitForEndOfFrame();
		}
		
		if (fliped) {
			anim.Play("BackButtonFlip");
		}
    }
}
