using UnityEngine;

public class ContinuousMusicPlayer : SingleBehaviour<ContinuousMusicPlayer> {
	static float lastTime;

	//To make a nice fade out, basicly stop the music in a better way
	bool isFadingOut;
	public float maxVolume = 0.6f;
	bool playMusic;

	void Start () {

		// Music is on unless the "music" setting exists and is 0.
		playMusic= PlayerPrefs.HasKey("music")== false || (PlayerPrefs.HasKey("music") && PlayerPrefs.GetInt("music") != 0);

		if(GridComponentsHandler.Instance.GetEvolvedAll()){
			//change song
			audio.clip = Resources.Load(celebrationMusic) as AudioClip;
		}

		if(playMusic){
			//Continue from where the music was left
			audio.time = System.Math.Max(lastTime-0.5f, 0f);
			audio.volume = 0f;
			audio.Play();
		}else{
			audio.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		lastTime = audio.time;
		if(audio.isPlaying){
			if(isFadingOut){
				// Fades out over about one second from full volume.
				audio.volume-= Time.deltaTime;
			}else{
				if(audio.volume < maxVolume)
					audio.volume = Mathf.Min(audio.volume+Time.deltaTime*0.5f, maxVolume);
			}
		}
	}

	public void FadeOut(){
		isFadingOut = true;
	}

	public string celebrationMusic = "Audio/music/titleMusic";
}
