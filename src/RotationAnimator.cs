using UnityEngine;

public class RotationAnimator : MonoBehaviour {
	public Vector3 speed;
	
	private Transform trans;
	// Use this for initialization
	void Start () {
		trans = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// speed is in degrees per second per axis, in local space.
		trans.Rotate(Time.deltaTime * speed);
	}
}
