/*
 * Steps the material's texture offset through frameOffsets, advancing one frame every 1/speed
 * seconds and wrapping back to the first.
 */
using UnityEngine;

public class UVFrameAnimator : MonoBehaviour {
	public float speed;
	public Vector2[] frameOffsets;
	
	private Material mat;
	private int currentOffset;
	private Vector2 offset;
	
	private float timer;
	// Use this for initialization
	void Start () {
		mat = renderer.material;
		// Only the y offset is set for the first frame; x is first written when the frame
		// advances.
		mat.SetFloat("_Offset_Y", frameOffsets[currentOffset].y);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime * speed;
		if(timer > 1){
			timer--;
			currentOffset = (currentOffset + 1)%frameOffsets.Length;
			mat.SetFloat("_Offset_X", frameOffsets[currentOffset].x);
			mat.SetFloat("_Offset_Y", frameOffsets[currentOffset].y);
		}
	}
}
