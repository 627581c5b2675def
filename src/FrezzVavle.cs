/*
 * Eases this object's y angle to its starting value while the freeze nozzle is on, and to that
 * value plus 180 while it is off.
 */
using UnityEngine;

public class FrezzVavle : MonoBehaviour {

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
		float rotY = nozzle.IsOn ? orgRot.y : orgRot.y + 180;
		rot.y = Mathf.LerpAngle(rot.y, rotY, 5 * Time.deltaTime);
		trans.eulerAngles = rot;
	}
}
