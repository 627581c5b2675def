/*
 * Each frame sets its z angle to 1.2 times the spin wheel's TotalRotation.
 */
using UnityEngine;

public class SmallSpinWheel : MonoBehaviour {

	Transform trans;
	SpinWheel spinWheel;
	void Start () {
		trans = transform;
		spinWheel = SpinWheel.Instance;
	}
	void Update () {
		Vector3 angle = trans.eulerAngles;
		angle.z = spinWheel.TotalRotation *1.2f;
		trans.eulerAngles = angle;
	}
}
