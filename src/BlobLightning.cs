/*
 * Runs a thunderstorm on the blob's gas. After random delays it shows a random lightning flash
 * with a thunder or spark sound. While a KillTimer is attached, it lowers the gas stormyness from
 * 1 to the timer's remaining fraction. When the object is disabled with a KillTimer present, the
 * blob's voltage values are zeroed and the flashes are cleared.
 */
using UnityEngine;
using System.Collections;

public class BlobLightning : MonoBehaviour
{
	public GameObject[] flashes;
	public GameObject lightningPlane;
	public float timeRangeMin;
	public float timeRangeMax;
	public float flashInterval;
	private float targetTime;
	private float timer;
	private BlobGasController bgc;
	private BlobController bc;
	private KillTimer kt;
	private bool flashRunning;
	void Start()
	{
		bc=SingleBehaviour<BlobController>.Instance;
		bgc=bc.blobGasController;
		kt=GetComponent<KillTimer>();
		bgc.SetStormyness(1);
		AudioManager.PreLoad("thunder1");
		AudioManager.PreLoad("thunder2");
		AudioManager.PreLoad("thunder3");
		AudioManager.PreLoad("electricSpark1");
	}

	void Update()
	{
		if(!flashRunning)
		{
			timer+=Time.deltaTime;
			if(timer>=targetTime)
			{
				LightningGas();
				targetTime=Random.Range(timeRangeMin,timeRangeMax);
				timer=0;
			}
		}
		// With LifeTime 20 and 5 s left, stormyness is set to 0.25.
		if(kt!=null)
			bgc.SetStormyness(kt.TimeLeft/kt.LifeTime);
	}

	void OnEnable()
	{
		Reset();
	}
	
	void Reset()
	{
		timer=0;
		foreach(GameObject flash in flashes)
		{
			flash.SetActive(false);
		}
		lightningPlane.SetActive(false);
		flashRunning=false;
		StopAllCoroutines();
	}



	void OnDisable()
	{
		if(kt!=null)
		{
			bc.StatusData.Voltage=0;
			bc.StatusData.EffectVoltage=0;
		}
		Reset();
	}

	void LightningGas()
	{
		flashRunning=true;
		int flashIndex=Random.Range(0,flashes.Length);
		GameObject flash=flashes[flashIndex];
		StartCoroutine(ShowFlash(flash));
	}

	IEnumerator ShowFlash(GameObject flash)
	{
		string sound="thunder";
		// Index 0 picks the spark sound; 1 to 3 become thunder1 to thunder3.
		int soundIndex=Random.Range(0,4);
		if(soundIndex==0)
			sound="electricSpark1";
		else
			sound+=soundIndex;
		AudioManager.Play(sound,
		                  Random.Range(1f,2f),
		                  Random.Range(0.05f,0.7f));
		flash.transform.Rotate(Vector3.forward*Random.Range(0f,360f));
		flash.SetActive(true);
		lightningPlane.SetActive(true);
		yield return new WaitForSeconds(flashInterval);
		// If the object was deactivated during the first interval, the flash is hidden at once
		// instead of showing its rotated second phase. flashRunning is reset last, so Update
		// resumes timing only after the flash ends.
		if (gameObject.activeSelf)
		{
			flash.transform.Rotate(Vector3.forward*Random.Range(90f,270f));
			yield return new WaitForSeconds(flashInterval);
			flash.SetActive(false);
			lightningPlane.SetActive(false);
		}
		else
		{
			flash.SetActive(false);
			lightningPlane.SetActive(false);
			
		}
		flashRunning=false;
	}
}
