/*
 * Component that stores one per-object flag, off by default, and contains no logic of its own.
 */
using UnityEngine;

public class BlobFaceMetaData : MonoBehaviour {
	public bool EyeLidControl=false;
}
