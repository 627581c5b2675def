/*
 * Each frame advances a progress value by PerFrameProgress × Intencity, per frame rather than per
 * second, and passes the progress and wave height to its material and to waterLimit.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class LiquidController : SingleBehaviour<LiquidController> {

	public float PerFrameProgress = 0.1f;
	public BlobWaterLimit waterLimit;
	public float MaxWaveHeight = 0.3f;

	public float Intencity = 0f;
	Material mat;
	float progress = 0f;

	void Start() {
		mat = renderer.material;
		progress = 0f;
	}

	void Update() {
		progress += PerFrameProgress * Intencity;
		mat.SetFloat("_Progress", progress);
		mat.SetFloat("_WaveHeight", MaxWaveHeight * Intencity);

		waterLimit._Progress = progress;
		waterLimit._WaveHeight = MaxWaveHeight * Intencity;
	}

}
