/*
 * Each frame shakes this object around its start position by up to 0.1 per axis, scaled by the
 * wheel's Percent squared.
 */
using UnityEngine;

public class SpinStrap : MonoBehaviour {

	Transform trans;
	SpinWheel spinWheel;
	Vector3 orgPos;

	void Start () {
		trans = transform;
		spinWheel = SpinWheel.Instance;
		orgPos = trans.position;
	}
	void Update () {
		float mod = Mathf.Pow(spinWheel.Percent,2);
		Vector3 offset = new Vector3(r()*mod, r()*mod, 0);
		trans.position = orgPos+offset;
	}
	float r() {return Random.RandomRange(-0.1f, 0.1f); }
}
