/*
 * Eases a cell background between default and highlight colours and copies the result into the
 * element material.
 */
using UnityEngine;
public class GridComponentBackground : MonoBehaviour 
{
	public Color HighlightColor;
	public Color DefaultColor;
	Color wantedColor;

	public Material ElementMaterial;

	/// <summary>
	/// Lerp clamps its factor, so the initial 100 snaps to the default colour at once, e.g. 100/60
	/// ≈ 1.7 at 60 fps.
	/// </summary>
	float currentLerpSpeed = 100f;
	public float FadeInLerpSpeed = 10.0f;
	public float FadeOutLerpSpeed = 1.0f;

	void Start () {
		wantedColor = DefaultColor;
	}

	 public void OnClicked () {
		wantedColor = HighlightColor;
		currentLerpSpeed = FadeInLerpSpeed;
	}

	 public void OnReleased () {
		wantedColor = DefaultColor;
		currentLerpSpeed = FadeOutLerpSpeed;
	}

	void Update () {
		Color lerpedColor = Color.Lerp( renderer.material.color, wantedColor, Time.deltaTime*currentLerpSpeed );
		renderer.material.color = lerpedColor;
		if (ElementMaterial != null) {
			ElementMaterial.SetColor("_BackgroundColor", lerpedColor);
		}
	}
}
