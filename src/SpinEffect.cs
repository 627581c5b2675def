/*
 * Turns the spin effects on while the wheel's AnglureVelocity is beyond VelocityLimit in either
 * direction. Children with a particle system are played or stopped, and the spark sounds begin or
 * stop with them. Other children are shown or hidden, with their animation played or stopped.
 */
using UnityEngine;

public class SpinEffect : MonoBehaviour {
	public float VelocityLimit = 10;
	SpinWheel spinWheel;
	bool cActive;
	SpinSparkSounds sounds;
	void Start () {
		spinWheel = SpinWheel.Instance;
		cActive = false;
		foreach(Transform t in transform ) {
			if(t.particleSystem == null) {
				t.gameObject.SetActive(cActive);
			}
		}
		sounds = GetComponent<SpinSparkSounds>();
	}
	void Update () {
		bool active = spinWheel.AnglureVelocity > VelocityLimit
			|| spinWheel.AnglureVelocity < -VelocityLimit;
		// Acts only when the state flips, so effects are not restarted every frame.
		if( cActive != active ) {
			cActive = active;
			foreach(Transform t in transform ) {
				if(t.particleSystem != null) {
					if(cActive) {
						t.particleSystem.Play();
						if(sounds != null) {
							sounds.Begin();
						}
					} else {
						t.particleSystem.Stop();
						if(sounds != null) {
							sounds.Stop();
						}
					}
				} else {
					t.gameObject.SetActive(cActive);
					if(t.gameObject.animation != null) {
						if(cActive) {
							t.gameObject.animation.Play();
						} else {
							t.gameObject.animation.Stop();
						}
					}
				}
			}
		}
	}
}
