/*
 * Links the burner scene's parts each frame. The slider sets the flame's gas, and the flame's heat
 * is smoothed into a local heat that drives the boiling sound, liquid intensity, smoke, bubbles,
 * the blob's face and its hotness. It also tracks whether the blob evolved into an element not yet
 * recorded; if so, the back button leads to the Congratulations scene instead of the Lab.
 */
using UnityEngine;

public class BurnerController : MonoBehaviour {

	BurnSlider burnSlider;
	BurnFlame burnFlame;
	BlobController blobController;
	LiquidController liquid;
	BlobFaceController blobFace;

	public ParticleSystem SmokeEmitter;
	public ParticleSystem BubbleEmitter;

	SceneSwitch sceneSwitcher;

	float heat = 0f;

	void Awake () {
		Application.targetFrameRate = 60;
		AudioManager.PreLoad("splash");
	}

	void Start () {
		burnSlider = SingleBehaviour<BurnSlider>.Instance;
		burnFlame = SingleBehaviour<BurnFlame>.Instance;
		blobController = SingleBehaviour<BlobController>.Instance;
		liquid = SingleBehaviour<LiquidController>.Instance;
		blobFace = SingleBehaviour<BlobFaceController>.Instance;
		sceneSwitcher = SingleBehaviour<SceneSwitch>.Instance;

		AudioManager.PlayWithDelay("splash", 0.2f);
		RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(true);

		SingleBehaviour<BlobController>.Instance.OnBlobEvo += OnBlobEvo;

		BackButton.Instance.OnBackButton += OnBackButton;
	}

	bool newBlobEvolved = false;

	void OnBackButton() {
		if (newBlobEvolved) {
			sceneSwitcher.StartFaidOut ("Congratulations", Vector3.zero);
      RoomAmbience.SetPlaying(false);
		} else {
			SceneSwitch.Instance.StartFaidOut("Lab", Vector3.zero);
		}
	}

	void OnBlobEvo(BlobDescription bd) {
		// True only when this atomic number is not yet recorded by EvolutionTracker.
		newBlobEvolved = !EvolutionTracker.Instance.ElementHasBeenEvolved(bd.AtomicNumber);
		if (sceneSwitcher != null) {
			sceneSwitcher.ForceCongratulations = newBlobEvolved;
		}
	}

	void Update () {
		burnFlame.Gas = burnSlider.Percent;

		// A rate of 0.5 × deltaTime makes heat lag well behind the flame: at 60 fps it closes
		// under 1% of the gap per frame.
		heat = Mathf.Lerp(heat, burnFlame.Heat, 0.5f * Time.deltaTime);

		if (heat <= 0f) {
			audio.Stop();
		} else {
			if (!audio.isPlaying) {
				audio.Play();
			}
			audio.volume = heat * 0.5f;
			audio.pitch = 0.9f + heat * 0.2f;
		}

		liquid.Intencity = heat;

		SmokeEmitter.startColor = blobController.SmokeColor;
		SmokeEmitter.emissionRate = (14f * Ease.SineEaseIn(heat, 0.25f, 1f, 1f) - 2f);

		// Emission rates at or below 2 are set to zero.
		if (SmokeEmitter.emissionRate <= 2f) {
			SmokeEmitter.emissionRate = 0f;
		}

		BubbleEmitter.emissionRate = 100f * heat;

		if(!blobController.GotEvolutionForCondition(BlobEvoCondition.HEAT)) {
			blobFace.Happy = heat > 0.2f;
		}

		// Hotness moves toward heat × 100 by at most 20 per second.
		blobController.StatusData.Hotness = Mathf.MoveTowards(blobController.StatusData.Hotness, heat * 100f, 20f*Time.deltaTime);
	}


}
