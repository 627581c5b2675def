/*
 * Start looks up the tube, blob and scene-switcher singletons and hooks the tube button, blob
 * evolution and back button events. Each press pushes water and tops up Fill, capped at 1.
 * Reaching 1 starts a single shake-then-explode coroutine. The evolution that follows decides
 * whether the back button goes to Congratulations or to the Lab.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the mixer: each press on the big test tube stirs and fills it; once full, the tube
/// shakes, overflows and the blob explodes into its mixing evolution.
/// </summary>
[RequireComponent(typeof(STColliderButton))]
public class MixerController : MonoBehaviour {

	public float FillPerPress = 0.1f;
	public float ShakeDuration = 1f;

	MixerBigTestTube tube;
	BlobController blobController;
	SceneSwitch sceneSwitcher;
	bool exploding = false;

	void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {
		tube = SingleBehaviour<MixerBigTestTube>.Instance;
		blobController = SingleBehaviour<BlobController>.Instance;
		sceneSwitcher = SingleBehaviour<SceneSwitch>.Instance;

		GetComponent<STColliderButton>().OnSTColliderButtonPress += OnTubePress;
		RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(true);

		blobController.OnBlobEvo += OnBlobEvo;

		BackButton.Instance.OnBackButton += OnBackButton;
	}

	bool newBlobEvolved = false;

	void OnBackButton() {
		if (newBlobEvolved) {
			sceneSwitcher.StartFaidOut("Congratulations", Vector3.zero);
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

	void OnTubePress(STColliderButton button) {
		// exploding is set once the tube is full and is not cleared in this class, so later
		// presses do nothing for the rest of the scene.
		if (exploding) return;
		tube.PushWater();
		tube.Fill = Mathf.Min(1f, tube.Fill + FillPerPress);
		if (tube.Fill >= 1f) {
			exploding = true;
			StartCoroutine(Explode());
		}
	}

	IEnumerator Explode() {
		tube.Shake();
		// The blob only explodes after the shake has run for ShakeDuration seconds.
		yield return new WaitForSeconds(ShakeDuration);
		tube.MaxOut();
		blobController.ExplodeEvo();
	}
}
