/*
 * Flashes random lightning while the oscillator voltage is at least 0.7, at random gaps between
 * timeRangeMin and timeRangeMax. ShowFlash spins the animation object and a random flash, then
 * shows flash and plane for one flashInterval. It then hides the plane, turns the flash again and
 * hides it after a second interval.
 */
using System.Collections;
using UnityEngine;

public class LightningOscillator : MonoBehaviour {
	public GameObject[] flashes;
	public GameObject lightningPlane;
	public GameObject animationCtrl;
	
	public float timeRangeMin;
	public float timeRangeMax;
	public float flashInterval;
	
	/// <summary>
	/// Starts at 0, so the first flash comes on the first frame the voltage is high enough; the
	/// timer pauses rather than resets while the voltage is low.
	/// </summary>
	private float targetTime;
	private float timer;
	
	private OscillatorController oc;
	
	void Start() {
		oc  = SingleBehaviour<OscillatorController>.Instance;
	}
	
	void Update () {
		if (oc.Voltage < 0.7f) {
			return;
		}
		timer += Time.deltaTime;
		
		if (timer >= targetTime) {
			LightningGas();
			targetTime = UnityEngine.Random.Range(timeRangeMin, timeRangeMax);
			timer = 0.0f;
		}
	}
	
	private void LightningGas() {
		int r = Random.Range(0, flashes.Length);
		
		GameObject flash = flashes[r];

			
		StartCoroutine(ShowFlash(flash));
	}
	
	private IEnumerator ShowFlash(GameObject flash) {
		animationCtrl.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(0f, 360f));
		flash.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(0f, 360f));
		
		flash.SetActive(true);
		lightningPlane.SetActive(true);
		
		yield return new WaitForSeconds(flashInterval);
		
		lightningPlane.SetActive(false);
		
		flash.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(90f, 270f));
		
		yield return new WaitForSeconds(flashInterval);
		
		flash.SetActive(false);
		
	}
}
