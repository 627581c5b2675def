/*
 * Maps a 0-1 cold level onto the three mask channels of its material. The second channel rises
 * linearly and saturates at 0.25. The third starts above 0.1 and the first above 0.3, and both
 * pass through a quadratic ease.
 */
using UnityEngine;

public class Frost : MonoBehaviour {

	Material mat;
	
	void Start () {
		mat = renderer.material;
	}

	public void UpdateFrost(float cold) {
		float l1 = Ease.QuadEaseIn(Mathf.Clamp01(cold - 0.3f) * 1.6f, 0, 1, 1);
		float l2 = Mathf.Clamp01(cold * 4);
		float l3 = Ease.QuadEaseIn(Mathf.Clamp01(cold - 0.1f) * 1.2f, 0, 1, 1);
		
		mat.SetVector("_Mask", new Vector4(l1, l2, l3, 1));
	}
}
