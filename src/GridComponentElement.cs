/*
 * Shows an evolved element's picture cut from an atlas texture, and bounces it when picked.
 */
using System.Collections;
using UnityEngine;

public class GridComponentElement : MonoBehaviour 
{

	const int numAtlasDivisions = 8;
	const float scale = 1f/numAtlasDivisions;
	const float padding = 0.25f/numAtlasDivisions;
	const float padding_2 = padding/2;

	Renderer renderer;
	float orgYPos;
	Material material;
	
	void Awake () {
		renderer = this.GetRequiredComponentInChildren<Renderer>();

		orgYPos = transform.localPosition.y;
	}

	public void Setup (bool hasBeenEvolved, int atomicNumber, Texture tex, Texture alphaTex) {
		if (!hasBeenEvolved) {
			renderer.enabled = false;
			enabled = false;
			return;
		}

		SetTexture(atomicNumber, tex, alphaTex);
	}

	void SetTexture (int atomicNumber, Texture tex, Texture alphaTex) {
		material = this.GetRequiredComponentInChildren<MeshRenderer>().material;
		
		// The atlas is 8 by 8 tiles in row order from atomic number 1. Example: number 10 gives
		// i=9, y=1, x=1, so the vector is (0.140625, 0.140625, 0.09375, 0), each 0.125 tile inset
		// by half the 0.03125 padding.
		int i = atomicNumber-1;
		float y = Mathf.Floor( (float)(i/numAtlasDivisions) ); 
		float x = i - y*numAtlasDivisions;

		material.mainTexture =  tex;
		material.SetTexture("_AlphaTex",alphaTex );
		material.SetVector("_TextureScale", new Vector4(x*scale + padding_2,y*scale + padding_2, scale - padding , 0 ) );

	}

	public void Jump () {
		StopAllCoroutines();
		StartCoroutine(Jumping());
	}
	IEnumerator Jumping () {
		// First lowers the element to its rest height if an interrupted jump left it higher. It
		// then bounces on a sine whose height shrinks linearly to zero over one second.
		while (transform.localPosition.y > orgYPos) {
			transform.localPosition -= Vector3.up*Time.deltaTime*5;
			yield return new WaitForEndOfFrame();
		}

		float t = 0;
		float d = 1f;
		while (t < d) {
			t+=Time.deltaTime;

			float sine = Mathf.Abs( Mathf.Sin(t*10)) * (1-(t/d))*0.7f;
			transform.localPosition = Vector3.up*(sine+orgYPos);
			yield return new WaitForEndOfFrame();
		}
		transform.localPosition = Vector3.up*orgYPos;
	}

	public Material GetMaterial () {
		return material;
	}
}
