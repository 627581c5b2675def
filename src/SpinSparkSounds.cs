/*
 * Plays random spark sounds at the times in burstTimes and repeats the pattern every loopDuration
 * seconds while enabled. It starts disabled; Begin and Stop switch it on and off.
 */
using UnityEngine;

public class SpinSparkSounds : MonoBehaviour {
	public float[] burstTimes;
	public float loopDuration = 4;
	float timer;
	int currentBurst;

	void Start () {
		enabled = false;
		AudioManager.PreLoad("spark1");
		AudioManager.PreLoad("spark2");
		AudioManager.PreLoad("spark3");
	}

	public void Begin() {
		enabled = true;
		timer = 0;
	}

	public void Stop() {
		enabled = false;
	}

	void Update () {
		timer+= Time.deltaTime;
		if(timer >= burstTimes[currentBurst] ) {
			PlaySound();
			currentBurst++;
			if(currentBurst >= burstTimes.Length) {
				currentBurst = 0;
				timer-= loopDuration;
			}
		}
	}

	void PlaySound() {
		// Skips about one call in three; otherwise picks spark1, spark2 or spark3.
		if(Random.Range(0,3)==0) return;
		string SoundId = Random.Range(1,4).ToString();
		AudioManager.Play("spark"+SoundId, Random.Range(0.9f,1.1f), 1);
	}
}
