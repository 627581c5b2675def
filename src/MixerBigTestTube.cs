/*
 * Animates a fluid column each frame from Fill and a decaying activity level, setting the fluid's
 * height, wave size, wave progress and color. PushWater and Shake raise that activity. Shake
 * records the ShakeObjects' positions, and Update then jitters them sideways around those
 * positions. MaxOut makes Update ramp Fill up to 1.2. Shake must run before the shaking branch in
 * Update, because it creates shakeOrgPos.
 */
using UnityEngine;

public class MixerBigTestTube : SingleBehaviour<MixerBigTestTube>
{
	public BlobWaterLimit WaterLimit;
	public Transform Fluid;
	public Transform[] ShakeObjects;
	
	private Vector3[] shakeOrgPos;
	
	private Material fluidMat;
	
	public float Fill;
	public Color Color;
	private Vector3 fluidOrgPos;
	
	private float waterActivity;
	private float t;
	
	private bool shakeing = false;
	private bool maxingOut = false;
	private float maxOutFill;
	
	void Start ()
	{
		fluidMat = Fluid.renderer.material;
		fluidOrgPos = Fluid.position;
		t = 0f;
		waterActivity = 0f;
	}
	
	void Update ()
	{
		if (shakeing) {
			int i = 0;
			Vector3 offset = new Vector3(Random.Range(-0.2f, 0.2f), 0f, 0f);
			foreach (Transform T in ShakeObjects)
			{
				T.position = shakeOrgPos[i++] + offset;
			}
			// While shaking, activity closes 10% of its gap to 1 each frame.
			waterActivity = waterActivity + (1 - waterActivity)*0.1f;
		}
		
		
		t += Time.deltaTime*4f * waterActivity;
		
		if (maxingOut)
		{
			maxOutFill += 0.05f;
			if (maxOutFill > 1.2f) maxOutFill = 1.2f;
			Fill = maxOutFill;
		}
		
		// Fill from 0 to 0.3 raises the column to its start height: at Fill 0.15, mF is 0.5 and
		// the fluid sits 2 units low. Above 0.3, xF grows to 2.42 at Fill 1.
		float mF = Mathf.Clamp01(Fill/0.3f);
		Vector3 pos = fluidOrgPos;
		pos.y -= (1f - mF)*4f;
		Fluid.position = pos;
		
		float xF = Mathf.Clamp01((Fill - 0.3f)/0.7f) * 2.42f;
		
		WaterLimit.RootPos.y = pos.y + xF * 2f + 2f;
		
		fluidMat.SetFloat("_Height", xF);
		fluidMat.SetFloat("_WaveHeight", waterActivity * 0.28f * mF);
		fluidMat.SetFloat("_Progress", t);
		
		fluidMat.color = Color;
		
		// Activity decays toward zero, so the waves fade once pushing stops.
		waterActivity = Mathf.Lerp(waterActivity, 0f, 1f*Time.deltaTime);
	}
	
	public void PushWater()
	{
		waterActivity += 0.05f;
		waterActivity = Mathf.Min(waterActivity, 1f);
	}
	
	public void Shake()
	{
		shakeing = true;
		shakeOrgPos = new Vector3[ShakeObjects.Length];
		int i = 0;
		foreach (Transform T in ShakeObjects)
		{
			shakeOrgPos[i++] = T.position;
		}
		
		print("SHAKE");
	}
	
	public void MaxOut()
	{
		maxingOut = true;
		maxOutFill = Fill;
	}
}
