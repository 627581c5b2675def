/*
 * Runs the freezer scene. Snow particle hits push the blob and keep it ticklish for a second. A
 * cold level rises while the nozzle is on and decays otherwise. That level drives the frost plate,
 * the floor and the blob's coldness, and the blob freezes once its coldness reaches the limit. The
 * controller also starts and fades the shower loop as the nozzle turns on and off. On back it goes
 * to Congratulations if an evolution here was new to the tracker, and to the Lab otherwise.
 */
using UnityEngine;

public class FrezzerController : SingleBehaviour<FrezzerController> {

	SceneSwitch sceneSwitcher;

	BlobController bc;

	float cold;
	float coldCooling = 0.0012f;

	public ParticleDelegate SnowParticleDelegate;

	public LayerMask BlobLayer;
	
	public Frost FrostPlate;
	
	FrezzFloor frezzFloor;
	FrezzNozzle frezzNozzle;

	
	bool isSoundFadingOut = false;

	public GameObject SpawnEffectPrefab;
	GameObject spawnEffect;

	bool newBlobEvolved = false;

    float tickelColdown = 0;

	void Awake() {
		Application.targetFrameRate = 60;

		AudioManager.PreLoad("showerOn");
		AudioManager.PreLoad("showerOff");
		AudioManager.PreLoad("elementFreezes");
	}

	void Start () {
		sceneSwitcher =  SingleBehaviour<SceneSwitch>.Instance;

		SingleBehaviour<BackButton>.Instance.OnBackButton += OnBackButton;

		SnowParticleDelegate.OnParticleHit += OnParticleHit;
		
		bc = SingleBehaviour<BlobController>.Instance;
		
		frezzFloor = SingleBehaviour<FrezzFloor>.Instance;

		frezzNozzle = SingleBehaviour<FrezzNozzle>.Instance;
		
		spawnEffect = Instantiate(SpawnEffectPrefab) as GameObject;

		SingleBehaviour<BlobController>.Instance.OnBlobEvo += OnBlobEvo;

        RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(true);
	}

	void OnBackButton() {
		if (newBlobEvolved) {
			sceneSwitcher.StartFaidOut("Congratulations", Vector3.zero);
            RoomAmbience.SetPlaying(false);
		} else {
			sceneSwitcher.StartFaidOut("Lab", Vector3.zero);
		}
	}

	void OnBlobEvo(BlobDescription bd) {
		// The flag stays true if a later evolution in the same visit is also new. It is reset only
		// when one is already known.
		newBlobEvolved = !EvolutionTracker.Instance.ElementHasBeenEvolved(bd.AtomicNumber);

		if (sceneSwitcher != null)
			sceneSwitcher.ForceCongratulations = newBlobEvolved;
	}

	void OnParticleHit(ParticleDelegate dl, ref ParticleSystem.CollisionEvent collisionEvent) {
		if (collisionEvent.collider.gameObject == bc.gameObject) {
			bc.PushBlob(collisionEvent.normal, 
			            collisionEvent.velocity,
			            collisionEvent.intersection);
		}

        // Any snow hit, not only one on the blob, restarts the one-second ticklish window.
        tickelColdown = 1;
	}
	
	void Update () {

		if (frezzNozzle.IsOn) {
			// The cooling step is also subtracted below, so the net gain is 0.005 per frame. From
			// 0 the level reaches 1 in about 200 frames, about 3.3 s at 60 fps. When the nozzle is
			// off it falls by 0.0012 per frame, about 14 s from full.
			cold += coldCooling + 0.005f;

			if (cold > 1)
				cold = 1;
		}
		
		if (cold > 0)
			cold -= coldCooling;

		cold = Mathf.Clamp01(cold);
		
		FrostPlate.UpdateFrost(cold);
		frezzFloor.UpdateFrost(cold);
		// Coldness runs 0 to 100 and moves at most 30 units per second toward cold*100, so it lags
		// the cold level.
		bc.StatusData.Coldness = Mathf.MoveTowards(bc.StatusData.Coldness, cold * 100f, 30 * Time.deltaTime);

		if (!bc.StatusData.Frozzen && bc.StatusData.Coldness >= BlobStatusData.FrezzLimit) {
			// The effect and sound play only when Frezz reports that the blob actually froze.
			if (bc.Frezz()) {
			    spawnEffect.GetComponent<EffectGroup>().Stop();
			    spawnEffect.transform.position = bc.transform.position;
			    spawnEffect.GetComponent<EffectGroup>().Play();
			    AudioManager.Play("elementFreezes", false);
			}
		}

		// Tickling stops once the blob has the COLD evolution.
		if (!bc.GotEvolutionForCondition(BlobEvoCondition.COLD)) {
            tickelColdown -= Time.deltaTime;
			SingleBehaviour<BlobFaceController>.Instance.Ticklish = tickelColdown > 0;
		}

		// isSoundFadingOut makes the off sound play once per release instead of every frame.
		if (!frezzNozzle.IsOn && audio.isPlaying && !isSoundFadingOut) {
			isSoundFadingOut = true;
			AudioManager.Play("showerOff", false);
		} else if (frezzNozzle.IsOn) {
			// Grabbed again during the fade-out, so the next release plays the off sound again.
			isSoundFadingOut = false;
			if (audio.volume < 1f) {
				audio.volume = 1f;
			}
			if (!audio.isPlaying) {
				AudioManager.Play("showerOn", false);
				audio.Play();
			}
		}

		if (!frezzNozzle.IsOn && isSoundFadingOut ) {
			// The volume drops by 3 per second, so a full-volume loop fades in about a third of a
			// second.
			audio.volume -= Time.deltaTime*3;
			if (audio.volume <= 0) {
				isSoundFadingOut = false;
				audio.Stop();
			}
		} else if (frezzNozzle.IsOn) {
			// Pitch falls as the nozzle rises. At local y = -1.7 it is 1.0, and at y = 0 it would
			// be 0.49, which is clamped up to 0.9.
			audio.pitch = Mathf.Clamp(1.0f - (frezzNozzle.transform.localPosition.y + 1.7f) * 0.3f, 0.9f, 1.8f);
		}

	}
}
