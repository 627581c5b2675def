/*
 * Moves the object by the blob's position and parents it to the blob.
 */
using UnityEngine;
public class FollowBlob : MonoBehaviour
{
	void Start()
	{
		BlobController bc=SingleBehaviour<BlobController>.Instance;
		Transform bct=bc.transform;
		transform.position+=bct.position;
		transform.parent=bct;
	}
}
