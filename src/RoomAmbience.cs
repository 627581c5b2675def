/*
 * Cross-fades two ambience sources: SetVolumeLevel picks which one is on and which is off,
 * SetPlaying switches playback, and Update raises the on source toward maxVolume and lowers the
 * off source until it stops at zero. Update reads both sources every frame, so SetVolumeLevel has
 * to have set them first.
 */
using UnityEngine;

public class RoomAmbience : MonoBehaviour {

	private bool play;
	public float maxVolume;
	public float fadeSpeed = 1f;

	public AudioSource labAmbience;
	public AudioSource toolAmbience;

	private AudioSource onSource;
	private AudioSource offSource;

	private static RoomAmbience instance = null;

	// Use this for initialization
	void Start () {
		// Only the first instance stays; a later copy destroys its whole object, and the first
		// persists across scene loads.
		if(instance != null){
			DestroyImmediate(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update () {
		if(play){
			if(!onSource.isPlaying){
				onSource.volume = 0f;
				onSource.Play();

				if(onSource == labAmbience){
					onSource.time = Random.Range(0,onSource.clip.length);
				}else{
					onSource.time = 2f;
				}

			}

				if(onSource.volume < maxVolume){
					onSource.volume = Mathf.Min(onSource.volume+Time.deltaTime*fadeSpeed, maxVolume);
				}

			if(offSource.isPlaying){
				offSource.volume -= Time.deltaTime*fadeSpeed;
				if(offSource.volume <= 0)
					offSource.Stop();
			}

		}else{
			if(onSource.isPlaying){
				onSource.volume -= Time.deltaTime*fadeSpeed;
				if(onSource.volume <= 0)
					onSource.Stop();
			}

			if(offSource.isPlaying){
				offSource.volume -= Time.deltaTime*fadeSpeed;
				if(offSource.volume <= 0)
					offSource.Stop();
			}
		}
	}

	public static void SetPlaying(bool isPlaying){
		// A missing music preference or any nonzero value allows playback; a stored 0 forces play
		// false whatever isPlaying asks.
		var play= PlayerPrefs.HasKey("music")== false || (PlayerPrefs.HasKey("music") && PlayerPrefs.GetInt("music") != 0);

		if(instance == null){
			Debug.LogWarning("Room ambience was null. Did you start from lab scene?");
			return;
		}

		instance.play = play? isPlaying:false;
	}

	public static void SetVolumeLevel(bool isTool){
		if(instance == null){
			Debug.LogWarning("Room ambience was null. Did you start from lab scene?");
			return;
		}

		instance.onSource = isTool? instance.toolAmbience : instance.labAmbience;
		instance    .offSource = !isTool? instance.toolAmbience : instance.labAmbience;
	}
}
