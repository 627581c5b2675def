/*
 * Describes one evolution condition and measures progress toward it, where 1 means the condition
 * is met; BlobEvoController wraps a BlobEvo and adds its own timer for the voltage case.
 */
using UnityEngine;
[System.Serializable]
public class BlobEvo {
	public string TargetDescription;
	public BlobEvoCondition Condition;
	public float Percent=1;
	public float Time=1;
	public float Range=0.1f;
	public bool ChainEvo;
	public bool Secret;

	public float EvaluateEvo(BlobController blobController)
	{
		switch(Condition)
		{
		// Hotness 50 with Percent 0.5 gives 50/100/0.5 = 1.
		case BlobEvoCondition.HEAT: return blobController.StatusData.Hotness/100f/Percent;
		case BlobEvoCondition.MOTION: return blobController.StatusData.Motion/100f/Percent;
		case BlobEvoCondition.COLD: return blobController.StatusData.Coldness/100f/Percent;
		default: return 0;
		}
	}
}

public class BlobEvoController
{
	private BlobEvo evo;
	private float time;
	public BlobEvoController(BlobEvo evo)
	{
		this.evo=evo;
	}

	public float EvaluateEvo(BlobController blobController,float deltaTime)
	{
		if(evo.Condition==BlobEvoCondition.VOLTAGE)
		{
			float v=blobController.StatusData.Voltage;
			float from=evo.Percent-evo.Range;
			float to=evo.Percent+evo.Range;

			// Percent 1 with Range 0.1 gives the open window 0.9 to 1.1. Time inside counts up and
			// time outside counts down to no less than 0, so Time 2 needs 2 s inside for a result
			// of 1.
			if(v>from && v<to)
			{
				this.time+=deltaTime;
			}
			else
			{
				this.time-=deltaTime;
				if(this.time<0)
					this.time=0;
			}
			return this.time/evo.Time;
		}
		else
			return evo.EvaluateEvo(blobController);
	}
}
