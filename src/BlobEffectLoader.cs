/*
 * Spawns the startup effect that matches the blob's current status when this component starts.
 * Start reads the shared BlobController and takes only the first matching branch, in a fixed
 * order: frozen, cold, motion, hot, voltage, exploded. The blob's shape type then chooses between
 * the gas and non-gas prefabs loaded from Resources.
 */
using UnityEngine;
using System.Collections;

public class BlobEffectLoader : MonoBehaviour {


	void Start () {

		// Because this is an else-if chain, a blob that is both frozen and hot gets only the
		// freeze. Motion and Hotness are tested against ColdnessLimit, so each of them fires at 20
		// or more.
		BlobController bc = SingleBehaviour<BlobController>.Instance;
		if(bc.StatusData.Frozzen)
		{
			StartCoroutine(FrezzBlobNextFrame());
		}
		else if(bc.StatusData.Coldness >= BlobStatusData.ColdnessLimit)
		{
			if(bc.MainDescription.ShapeType == BlobShapeType.GAS){
				GameObject.Instantiate(Resources.Load("Blob/BlobSnow"));
			}
		}
		else if(bc.StatusData.Motion >= BlobStatusData.ColdnessLimit)
		{
			if(bc.MainDescription.ShapeType != BlobShapeType.GAS){
			bc.SplatController = ((GameObject)GameObject.Instantiate(Resources.Load("Blob/BlobSplatController"))).GetComponent<BlobSplatController>() ;
			// 100 is the cap that BlobStatusData.Update clamps Motion to, and at 0.2 per update it
			// takes 500 updates to decay back to zero.
			bc.StatusData.Motion = 100;
			}
			else
			{
				GameObject.Instantiate(Resources.Load("Blob/BlobRain"));
			}
		}
		else if(bc.StatusData.Hotness >= BlobStatusData.ColdnessLimit)
		{
			if(bc.MainDescription.ShapeType != BlobShapeType.GAS){
				GameObject.Instantiate(Resources.Load("Blob/BlobSmokeIdle"));
				GameObject.Instantiate(Resources.Load("Blob/BlobSmokeTrail"));
			}
			else
				GameObject.Instantiate(Resources.Load("Blob/BlobGasSmokeTrail"));
		}
		else if(bc.StatusData.EffectVoltage >= BlobStatusData.VoltageLimit)
		{
			if(bc.MainDescription.ShapeType == BlobShapeType.GAS){
			GameObject.Instantiate(Resources.Load("Blob/BlobGasLightning"));

			}else
			{
				GameObject.Instantiate(Resources.Load("Blob/BlobElectricity"));
				SingleBehaviour<BlobFaceController>.Instance.DragIsTickeling = true;
			}



		}
		else if(bc.StatusData.Exploded)
		{
			GameObject.Instantiate(Resources.Load("Blob/MiniBlobController"));
			
		}
	}

	/// <summary>
	/// Waits two physics steps and then the end of a frame before freezing, and checks the
	/// singleton again because it may be gone by then.
	/// </summary>
	IEnumerator FrezzBlobNextFrame()
	{
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();

		if(SingleBehaviour<BlobController>.Instance!=null)
			SingleBehaviour<BlobController>.Instance.Frezz();
	}

}
