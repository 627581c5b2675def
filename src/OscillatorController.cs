/*
 * Start looks up the slider, microphone, blob and scene-switcher singletons and hooks their
 * events. The mic event switches between slider and mic modes. Update reads the slider percent
 * every frame and writes it to both of the blob's voltage fields. The back button and blob
 * evolution are handled as in MixerController.
 */
using UnityEngine;

/// <summary>
/// Drives the oscillator: while the slider is active its position is the voltage; the microphone
/// takes the slider out of use and runs the voltage down. The blob's Voltage and EffectVoltage
/// follow it.
/// </summary>
public class OscillatorController : SingleBehaviour<OscillatorController> {

	[HideInInspector]
	public float Voltage = 0f;
	[HideInInspector]
	public bool SliderActive = true;

	OscillatorSlider slider;
	OscillatorMic mic;
	BlobController blobController;
	SceneSwitch sceneSwitcher;

	void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {
		slider = SingleBehaviour<OscillatorSlider>.Instance;
		mic = SingleBehaviour<OscillatorMic>.Instance;
		blobController = SingleBehaviour<BlobController>.Instance;
		sceneSwitcher = SingleBehaviour<SceneSwitch>.Instance;

		slider.OnOscillatorSlider += OnOscillatorSlider;
		mic.OnOscillatorMic += OnOscillatorMic;
		RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(true);

		blobController.OnBlobEvo += OnBlobEvo;

		BackButton.Instance.OnBackButton += OnBackButton;
	}

	bool newBlobEvolved = false;

	void OnBackButton() {
		if (newBlobEvolved) {
			sceneSwitcher.StartFaidOut ("Congratulations", Vector3.zero);
			RoomAmbience.SetPlaying(false);
		} else {
			sceneSwitcher.StartFaidOut("Lab", Vector3.zero);
		}
	}

	void OnBlobEvo(BlobDescription bd) {
		newBlobEvolved = !EvolutionTracker.Instance.ElementHasBeenEvolved(bd.AtomicNumber);
		if (sceneSwitcher != null) {
			sceneSwitcher.ForceCongratulations = newBlobEvolved;
		}
	}

	void OnOscillatorSlider() {
		SliderActive = true;
		mic.Unactivate();
	}

	/// <summary>
	/// A mic press while the slider is in use switches to mic mode; a second press switches back to
	/// the slider.
	/// </summary>
	void OnOscillatorMic() {
		if (SliderActive) {
			SliderActive = false;
			slider.Unactivate();
			mic.Activate();
		} else {
			SliderActive = true;
			mic.Unactivate();
		}
	}

	void Update () {
		if (!SliderActive) {
			// In mic mode the slider is asked every frame to move to 0, so the voltage read below
			// follows it down.
			slider.MovePercent(0);
		}
		Voltage = slider.Percent;

		blobController.StatusData.Voltage = Voltage;
		blobController.StatusData.EffectVoltage = Voltage;
	}
}
