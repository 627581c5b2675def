/*
 * Smooths a target made from Child's position plus the starting offset, using Speed as a fraction
 * per frame that is not scaled by time. It then sits at its start position plus the smoothed
 * displacement turned 90 degrees.
 */
using UnityEngine;

public class FrezzRopeTop : MonoBehaviour {
	
	public float Speed = 0.1f;
	
	Transform trans;
	
    public Transform Child;
	
	Vector3 offset;
	
	Vector3 p;
		
	Vector3 orgPos;

	void Start () {

		trans = transform;
	
		offset = trans.localPosition - Child.localPosition;
	
		p = trans.localPosition;
		
		orgPos = trans.localPosition;
	}
	
	void LateUpdate () {
		
		Vector3 tarPos = Child.localPosition + offset;

        p += (tarPos - p) * Speed;

        Vector3 phip = (orgPos - p);

        float phipx = phip.x;
        // Rotates the displacement a quarter turn and scales it by 0.4. For example, (1, 0)
        // becomes (0, 0.4).
        phip.x = phip.y * -0.40f;
        phip.y = phipx * 0.40f;

        trans.localPosition = orgPos + phip;
	}
}
