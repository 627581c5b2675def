/*
 * Drives a gauge-like rotation from the frame rate. Update sums timeScale/deltaTime each frame,
 * the FPS coroutine averages that sum every `frequency` seconds, and Update eases the z angle
 * toward a value offset by that average, plus a small sine wobble.
 */
using UnityEngine;
using System.Collections;

public class FPSMeter : MonoBehaviour {

    public float frequency = 0.5f;
    float accum;
    int frames;
    Transform trans;

    float fps;
    Vector3 org;

    void Start () {
        trans = transform;
        org = trans.eulerAngles;
        StartCoroutine(FPS());
    }

    void Update () {
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // On the first pass the coroutine divides 0 by 0, which gives NaN, so the gauge holds
        // still until a real average exists.
        if (!float.IsNaN(fps)) {
            // n is 0.5 at 0 fps and -0.5 at 60 fps, so the target angle runs from org.z - 32.5 up
            // to org.z + 32.5.
            float n = (0.5f-(fps/60f));

            float z = trans.eulerAngles.z;
           
            float pitch = Mathf.Sin(Time.time*2.2f)*0.5f;

            z = Mathf.LerpAngle(z, org.z - n*65f + pitch, 5 * Time.deltaTime);

            trans.eulerAngles = new Vector3(org.x, org.y, z);
        }
    }

    IEnumerator FPS() {
        while (true) {
            
            // Update the FPS meter evenly
            fps = accum/frames;
            
            accum = 0;
            frames = 0;
            
            yield return new WaitForSeconds (frequency);
        }
    }
}
