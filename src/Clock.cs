/*
 * Points two clock hands at the local time: UpdateAngles sets each arm's z rotation from seconds
 * since midnight, then starts Tick, which waits one second and calls it again, so the update
 * repeats.
 */
using UnityEngine;
using System.Collections;
using System;

public class Clock : MonoBehaviour {

	public Transform hoursArm;
	public Transform minutesArm;
	float seconds;


	void Start () {
		DateTime date = DateTime.Now;
		seconds = (date.Minute*60)+(date.Hour*3600)+date.Second;
		UpdateAngles();
	}

	IEnumerator Tick () {
		yield return new WaitForSeconds(1);
		UpdateAngles();
	}

	void UpdateAngles () {
		DateTime date = DateTime.Now;
		seconds = (date.Minute*60)+(date.Hour*3600)+date.Second;
		// At 15:30:00, seconds is 55800: hours becomes 15.5, then 3.5, giving 105 degrees; minutes
		// is 30, giving 180.
		float hours = seconds/3600;
		float minutes = Mathf.Floor(seconds/60 % 60);
		if (hours > 12) {
			hours -= 12;
		}
		
		float hourAngle = (hours/12)*360;
		float minuteAngle = (minutes/60)*360;
		Vector3 hoursEuler = hoursArm.eulerAngles;
		Vector3 minutesEuler = minutesArm.eulerAngles;
		hoursArm.eulerAngles = new Vector3(hoursEuler.x, hoursEuler.y, hourAngle);
		minutesArm.eulerAngles = new Vector3(minutesEuler.x, minutesEuler.y, minuteAngle);
		StartCoroutine(Tick());
	}}
