/*
 * Places the outgrowth relative to the face transform instead of the outline. Instance.position
 * gives the offsets along the face's up and right axes, and the outgrowth keeps its own z.
 */
using UnityEngine;

public class BlobOutgrowthFixed : BlobOutgrowth {


	
	Transform face;

	Transform Face
	{

		get
		{
			// The face is fetched on first use and cached, and fetched again while it is still
			// null.
			if(face == null)
				face = SingleBehaviour<BlobFaceController>.Instance.GetFaceTransform();
			return face;
		}
	}

	public override void UpdateOnPath (ref Vector2[] shapePath)
	{
		Transform f = Face;
		if(f)
		{
			Vector3 newPos = f.position + f.up * Instance.position.y + f.right * Instance.position.x;
			newPos.z = trans.position.z;
			trans.position = newPos;
		}
	}



}
