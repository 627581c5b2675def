/*
 * Runs the lab scene. It hooks the release of every ToolButton, and a valid release disables the
 * back button, fades to that tool's scene from the button's position and selects the tool. Back
 * fades to the title screen with a black fade-in colour and stops the room ambience.
 */
using UnityEngine;

public class LabController : MonoBehaviour {

	const float DELTA_LIMIT = 6f;
	
	public SceneSwitch sceneSwitch;

	void Awake() {
		Application.targetFrameRate = 60;
	}

	void Start () {
		foreach (ToolButton tb in MultiBehaviour<ToolButton>.Instances) {
			STColliderButton b = tb.GetComponent<STColliderButton>();
			b.OnSTColliderButtonRelease += OnSTColliderButton;
		}
		
		SingleBehaviour<BackButton>.Instance.OnBackButton += OnBackButton;

        RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(false);
	}
	
	void OnBackButton() {
        sceneSwitch.IntroZoomsOut = false;
		sceneSwitch.StartFaidOut("TitleScreen", Vector3.zero);
	    ScreenFade.OverrideFadeInColor = true;
	    ScreenFade.OverrideColor = Color.black;
	    RoomAmbience.SetPlaying(false);
	}
	
	void OnSTColliderButton(STColliderButton button) {
		BlobCollider bc = button.GetComponent<BlobCollider>();
		ToolButton tb = button.GetComponent<ToolButton>();
		
		// Taps during a fade are ignored, so a second tap cannot start another scene switch.
		if (sceneSwitch.Faiding) {
			return;
		}
		
		if (bc == null) return;
		
		// The switch happens when the button is not in rollover mode, or when the blob collider
		// reports a hit.
		if (!button.Rollover || bc.Hit) {
			
			if(SingleBehaviour<BackButton>.Instance!=null)
				SingleBehaviour<BackButton>.Instance.SetActive(false);

			sceneSwitch.StartFaidOut(tb.SceneName, button.transform.position);
			tb.Select();
		}
	}
}
