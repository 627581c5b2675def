/*
 * Sets the floor material's _Progress to 80% of the cold value.
 */
using UnityEngine;

public class FrezzFloor : SingleBehaviour<FrezzFloor> {

	Material mat;

	void Start () {
		mat = renderer.material;
	}

	public void UpdateFrost(float cold) {
		mat.SetFloat("_Progress", cold * 0.8f);
	}

}
