/*
 * Repeats a cycle of timeBefore, displayDuration and timeAfter, facing the object forward only
 * during displayDuration and turning it 180 degrees about y otherwise. Subtracting totalTime
 * carries leftover time into the next cycle.
 */
using UnityEngine;

public class DisplayIntervalAnimator : MonoBehaviour {
	public float displayDuration;
	public float timeBefore;
	public float timeAfter;
	
	private float totalTime;
	private Transform trans;
	private float timer;
	private Vector3 orgPos;
	
	// Use this for initialization
	void Start () {
		trans = gameObject.transform;
		totalTime = timeBefore + displayDuration + timeAfter;
	}
	
	void Update () {
		timer += Time.deltaTime;
		if(timer >= totalTime){
			timer -= totalTime;
		}
		if(timer < timeBefore || timer >= timeBefore + displayDuration){
			trans.rotation = Quaternion.Euler(0,180,0);
		}else{
			trans.rotation = Quaternion.Euler(0,0,0);
		}
	}
}
