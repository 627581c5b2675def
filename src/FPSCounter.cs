using UnityEngine;
using System.Collections;

/// <summary>
/// Shows render FPS with frame time, and fixed-step rate with the current quality level, refreshed
/// every "frequency" seconds.
/// </summary>
public class FPSCounter : MonoBehaviour{
	public Rect startRect = new Rect(10, 10, 75, 10); // The rect the window is initially displayed at.
	public bool  updateColor = true; // Do you want the color to change if the FPS gets low
	public bool  allowDrag = true; // Do you want to allow the dragging of the FPS window
	public float frequency = 0.5F; // The update frequency of the fps
	public int   nbDecimal = 1; // How many decimal do you want to display
	
	float accum; // FPS accumulated over the interval
	float fixedAccum; // FPS accumulated over the interval
	int frames; // Frames drawn over the interval
	int fixedFrames; // Frames drawn over the interval
	Color color = Color.white; // The color of the GUI, depending of the FPS ( G >= 30, R > 10, otherwise Y )
	string sFPS = string.Empty, sFFPS; // The fps formatted into a string.
	GUIStyle style; // The style the text will be displayed with.
	Color fixedColor = Color.white;
	string sMS;

	void Start(){
		StartCoroutine(FPS());
	}

	void Update(){
		// Sums per-frame rates, not times, so the readout is the mean of instant FPS; dividing by
		// timeScale-scaled deltaTime cancels slow motion.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
	}

	void FixedUpdate(){
		fixedAccum += Time.timeScale/Time.fixedDeltaTime;
		++fixedFrames;
	}

	IEnumerator FPS(){
		// Infinite loop executed every "frequency" secondes.
		while(true){
			// Update the FPS
			float fps = accum/frames;
			// Inverse of the mean rate in ms, e.g. 60 FPS average gives 16.7 ms.
			sMS = (frames/accum*1000).ToString("f1");
			// Clamped so a bad nbDecimal still yields a valid format string like "f1".
			sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

			// fixedDeltaTime rarely changes, so this mostly reads 1/fixedDeltaTime times
			// timeScale, e.g. 50 at 0.02.
			float ffps = fixedAccum/fixedFrames;
			sFFPS = ffps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

			// 30 or more is green, above 10 red, 10 or less yellow.
			color = (fps >= 30f) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);
			accum = 0.0F;
			frames = 0;

			fixedColor = (ffps >= 30f) ? Color.green : ((ffps > 10) ? Color.red : Color.yellow);
			fixedAccum = 0.0F;
			fixedFrames = 0;
			// Counters were reset above, so each readout covers one interval only.
			yield return new WaitForSeconds(frequency);
		}
	}
	
	void OnGUI ()
	{
		// Create the style, set the text color and the alignement
		if (style == null) {
			style = new GUIStyle();
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.UpperLeft;
		}
		GUI.color = updateColor ? color : Color.white;
		GUI.Label(startRect, sFPS + " FPS " + sMS + " ms", style);

		GUI.color = updateColor ? fixedColor : Color.white;
		// Drawn 20 pixels below the first label, reusing its width and height.
		GUI.Label(new Rect(startRect.x, startRect.y + 20, startRect.width, startRect.height), sFFPS + " Fixed Q: " + QualitySettings.GetQualityLevel(), style);
	}
}
