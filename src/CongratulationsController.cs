/*
 * Plays a timed sequence after the scene starts: fanfare at 0.3 s, the blob saying its name at 1.5
 * s, the chart pulled down at 4 s, and confetti sounds at the listed times. Start also records the
 * current blob's element as evolved.
 */
using UnityEngine;

public class CongratulationsController : MonoBehaviour {

	float WaitForPulldownDuration = 4f;
	float WaitForAudioClipDuration = 1.5f;
	float WaitForFanfare = 0.3f;
	public PulldownChart PulldownChart;

	private float pulldownTime;
	private float playAudioClipTime;
	private float playFanfareTime;
	private System.Collections.Generic.List<ElementDescription> elementDescriptions;
	public AudioSource VoiceAudioSource;

	void Start()
	{
		pulldownTime = Time.time + WaitForPulldownDuration;
		playAudioClipTime = Time.time + WaitForAudioClipDuration;
		playFanfareTime = Time.time + WaitForFanfare;

		AudioManager.PreLoad("confetti");
		EvolutionTracker.Instance.EvolveElement(SingleBehaviour<BlobController>.Instance.MainDescription.AtomicNumber);

    RoomAmbience.SetPlaying(false);
	}

	public float[] confettiSoundTimes;
	private float confettiSoundTimer;
	private int confettiSoundIndex;

	void Update()
	{
		if(Time.time > playFanfareTime)
		{
			AudioManager.Play("fanfare", false);
			// Setting each time to infinity makes its step fire only once.
			playFanfareTime = float.PositiveInfinity;
		}

		if(Time.time > playAudioClipTime) 
		{
			SingleBehaviour<BlobFaceController>.Instance.SayMyName(this.VoiceAudioSource);
			playAudioClipTime = float.PositiveInfinity;
		}

		if(Time.time > pulldownTime)
		{
			this.PulldownChart.DragDown();
			pulldownTime = float.PositiveInfinity;
		}

		// Play confetti sound at certain times
		if(this.confettiSoundIndex < this.confettiSoundTimes.Length)
		{
			this.confettiSoundTimer += Time.deltaTime;
			// Times count from the scene's start; each entry plays once, and at most one confetti
			// sound plays per frame.
			if(this.confettiSoundTimer >= this.confettiSoundTimes[this.confettiSoundIndex])
			{
				this.confettiSoundIndex++;
				float rndPitch = UnityEngine.Random.Range(0.9f, 1.1f);
				AudioManager.Play("confetti", rndPitch, 0.5f);
			}
		}
	}
}
