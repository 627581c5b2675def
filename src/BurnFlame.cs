/*
 * Animates a flame from the Gas value each frame. At or below 0.15 the flame shrinks to nothing
 * and its sound stops; above that it grows toward Gas, and Heat reports the current flame size.
 * Child joints are moved, scaled and jittered at random, and the material and sound follow the
 * size.
 */
using UnityEngine;

public class BurnFlame : SingleBehaviour<BurnFlame> {

	[HideInInspector]
	public float Gas = 0f;

	[HideInInspector]
	public float Heat = 0f;

	public float MaxHeight = 2f;
	const float DEAD_LIMIT = 0.15f;

	Transform trans;
	Renderer rend;
	bool visible = false;
	float targetScale = 0f;
	float flameSpeed = 0f;
	float scale = 0f;
	Transform rootNode;
	Transform midNode;
	Transform topNode;
	Vector3 orgRootAngels;
	Material mat;
	float rot;

	void Start () {
		trans = transform;
		visible = false;
		targetScale = 0f;
		scale = 0f;

		rootNode = trans.FindChild("flameJoint1");
		midNode = rootNode.GetChild(0);
		topNode = midNode.GetChild(0);

		orgRootAngels = rootNode.eulerAngles;

		rend = GetComponentInChildren<Renderer>();

		mat = rend.material;

		Heat = 0f;
	}

	void Update () {
		if (Gas <= DEAD_LIMIT) {
			visible = false;
			audio.Stop();

			targetScale = 0f;
			// The flame shrinks at speed 10, twice its growing speed.
			flameSpeed = 10f;

			Heat = 0f;
		} else {
			// When the flame relights, its size and heat restart from zero.
			if(!visible) {
				visible = true;
				audio.Play();

				Heat = 0f;
				scale = 0f;
			}

			flameSpeed = 5f;
			targetScale = Gas;

			// Heat takes the size from before this frame's smoothing step.
			Heat = scale;
		}

		scale = Mathf.Lerp(scale, targetScale, flameSpeed * Time.deltaTime);

		float s = (scale + Random.Range(0f, 0.1f)) * scale;
		rootNode.localScale = Vec3.Single(Ease.CircEaseOut(Mathf.Min(s/0.1f, 1f), 0f, 1f, 1f));
		// A random tilt of up to 5 degrees fades out as the size reaches 0.75.
		float r = Random.Range(-5f, 5f) * (1 - Mathf.Min(scale/0.75f, 1f));
		rot = Random.Range(0f, 360f);
		trans.localRotation = Quaternion.Euler(r, rot, r);

		mat.SetFloat("_Base", 1f - scale * 0.2f);

		midNode.position = new Vector3(midNode.position.x, trans.position.y + MaxHeight * 0.6f * scale, midNode.position.z);
		topNode.position = new Vector3(topNode.position.x, trans.position.y + (MaxHeight + Random.Range(-0.1f, 0.1f)) * scale, topNode.position.z);
		// The top node's width stays 1 up to size 0.75 and rises to 5 at size 1, so size 0.875
		// gives 3.
		float f = 1f + Mathf.Max((scale - 0.75f) / 0.25f, 0f) * 4f;
		topNode.localScale = new Vector3(f, 1f, f);

		audio.volume = Mathf.Clamp01(scale) * 0.5f;
		audio.pitch = 1f + Mathf.Clamp01(scale) * 0.5f;
	}
}
