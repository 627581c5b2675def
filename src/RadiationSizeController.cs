/*
 * Sets the particle start size once: 20 for a mesh blob with scale at least 1 or a blob at least
 * 1.9 high, otherwise 15, then activates the system.
 */
using UnityEngine;

public class RadiationSizeController : MonoBehaviour {

	public ParticleSystem systemToChange;
	// Use this for initialization
	void Start()
	{
		BlobDescription d=SingleBehaviour<BlobController>.Instance.MainDescription;
		if((d.ShapeType==BlobShapeType.MESH && d.MeshScale>=1) || (d.ShapeType==BlobShapeType.BLOB && d.Height>=1.9f))
			systemToChange.startSize=20;
		else
			systemToChange.startSize=15;
		systemToChange.gameObject.SetActive(true);
	}
}
