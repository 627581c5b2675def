/*
 * Eases this object's z angle to 0 while the freeze nozzle is on and back to its starting z angle
 * while it is off.
 */
using UnityEngine;

public class FrezzMeter : MonoBehaviour {

	Transform trans;
	Vector3 orgRot;

	FrezzNozzle nozzle;

	void Start () {
		trans = transform;
		orgRot = transform.eulerAngles;
		
		nozzle = SingleBehaviour<FrezzNozzle>.Instance;
	}
	
	void Update () {
		Vector3 rot = trans.eulerAngles;
		float rotZ = nozzle.IsOn ? 0 : orgRot.z;
		rot.z = Mathf.LerpAngle(rot.z, rotZ, 5 * Time.deltaTime);
		trans.eulerAngles = rot;
	}
}
