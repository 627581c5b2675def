/*
 * Repeatedly pushes the object from its starting local position out by moveOffset and back, once
 * per cycle of waiting, moving and waiting.
 */
using UnityEngine;

public class MoveIntervalAnimator : MonoBehaviour {
	public float moveDuration;
	public float timeBeforeMove;
	public float timeAfterMove;
			
	public Vector3 moveOffset;
	
	private float totalTime;
	private Transform trans;
	private float timer;
	private Vector3 orgPos;
	
	// Use this for initialization
	void Start () {
		trans = gameObject.transform;
		orgPos = trans.localPosition;
		totalTime = timeBeforeMove + moveDuration + timeAfterMove;
	}
	
	void Update () {
		timer += Time.deltaTime;
		if(timer >= totalTime){
			timer -= totalTime;
		}
		if(timer < timeBeforeMove || timer >= timeBeforeMove + moveDuration){
			trans.localPosition = orgPos;
			return;
		}else{
			// t rises from 0 to 1 over the first half of the move and falls back over the second;
			// e.g. moveDuration 2, 1.5 s in: t = 0.75, then 1 - 0.25*2 = 0.5.
			float t = (timer-timeBeforeMove) / moveDuration;
			if(timer - timeBeforeMove < moveDuration * .5f){
				t = t * 2;
			}else{
				t = 1 - (t - .5f) * 2;
			}
			trans.localPosition = orgPos + moveOffset * t;
		}
	}
}
