using UnityEngine;

public class UVAnimator : MonoBehaviour {
	public Vector2 speed;
	
	private Material mat;
	
	private Vector2 offset;
	// Use this for initialization
	void Start () {
		mat = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		// Only the y component reaches the material, as _Offset_Y.
		offset += speed * Time.deltaTime;
		mat.SetFloat("_Offset_Y", offset.y);
	}
}
