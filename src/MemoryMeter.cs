/*
 * Turns a needle about z to show the Mono heap in use as a share of its size, which FPS samples
 * every frequency seconds.
 */
using System.Collections;
using UnityEngine;

public class MemoryMeter: MonoBehaviour
{
public float frequency = 0.5f;  // Update frequency
    float accum = 0f;
    int frames = 0;
	
	private Transform trans;
	private float memoryPercent = 0f;
	
	private Vector3 org;
	
    void Start()
    {
		trans = transform;
		org = trans.eulerAngles;
		
        StartCoroutine(FPS());
    }
	
    void Update()
    {
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
		
		// Rotate meter
		if (!float.IsNaN(memoryPercent)) {
			float v = trans.eulerAngles.z;
			float d = Mathf.Cos(Time.time * 2f) * .5f;
			// The target is 65 degrees times that share plus a half-degree wobble, e.g. 32.5 at
			// half full; the result lies 5*deltaTime of the way from it back toward the current
			// angle.
			v = Mathf.LerpAngle(65f*memoryPercent + d, v, 5f*Time.deltaTime);
			trans.eulerAngles = new Vector3(org.x, org.y, v);
		}
    }
	
	IEnumerator FPS()
	{
		while(true) {
			memoryPercent = Profiler.GetMonoUsedSize() / (float)Profiler.GetMonoHeapSize();
			yield return new WaitForSeconds(frequency);
		}
	}
}
