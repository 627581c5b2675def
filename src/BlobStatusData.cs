/*
 * Holds the blob's status levels and decays them. Each Update call clamps Hotness, Motion and
 * Coldness to 100, lowers them by a fixed step and snaps values below 0.01 to 0. While frozen,
 * Coldness is pinned at FrezzLimit. Voltage and EffectVoltage are not decayed here.
 */
using UnityEngine;

public class BlobStatusData {
	public const float MotionCooling = 0.2f;
	public const float ColdnessCooling = 0.2f;
	public const float ColdnessLimit = 20.0f;
	public const float VoltageLimit = 0.2f;
	public const float FrezzLimit = 80.0f;
	
	public float Hotness;
	public float Motion;
	public float Coldness;
	public float Voltage;
	public float EffectVoltage;
	public bool Exploded;
	public bool Frozzen;



	public void Update(){

		if(Hotness > 100)
			Hotness = 100;
		if(Hotness != 0)
			Hotness -= 0.1f;
		// For example, a Hotness of 0.05 drops to -0.05 and is zeroed here.
		if(Hotness < 0.01f)
			Hotness = 0;

		if(Motion > 100)
			Motion = 100;
		if(Motion != 0)
			Motion -= MotionCooling;
		if(Motion < 0.01f)
			Motion = 0;

		// Coldness logic


		if(!Frozzen)
		{
			if(Coldness > 100)
				Coldness = 100;
			
			if(Coldness != 0)
				Coldness -= ColdnessCooling;
			if(Coldness < 0.01f)
				Coldness = 0;
		}
		else
		{
			Coldness = FrezzLimit ;
		}
	}

	public void Reset(){
	
		Hotness = 0;
		Motion = 0;
		Coldness = 0;
		Voltage = 0;
		EffectVoltage = 0;
		Exploded = false;
		Frozzen = false;
	}
	
}
