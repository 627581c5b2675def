/*
 * Serializable per-outgrowth settings: the target component, position, rotation and base colour.
 */
using UnityEngine;

[System.Serializable]
public class BlobOutgrowthInstance
{
	public BlobOutgrowth outgrowth;



	public Vector3 position;
	public float rotation;
	public Color color = Color.cyan;
}
