/*
 * Drives a hanging handle. Drag moves the handle's end toward a pointer within a fixed reach and
 * turns it to face the anchor. Update periodically pushes the end with a physics force.
 */
using UnityEngine;

public class ScreenHandle : MonoBehaviour
{
	public Transform HandleStartTransform;
	public GameObject HandleEnd;
	float handleLength;
	
	Vector3 targetPosition = Vector3.zero;
	
	float waitForBumpAfterPeriodicTableSceneDuration = 120f;
	float waitForRecurringBumpDuration = 10f;
	float waitInSceneBeforeRecurringBumpStarts = 20f;

	static private float leftPeriodicTableTime = 0;
	static public float LeftPeriodicTableTime
	{
		get{ 
			return leftPeriodicTableTime;
		}
		set{
			leftPeriodicTableTime = value;
		}
	}
	
	float nextBumpTime;
	
	public bool IsKinematic
	{
		set{
			HandleEnd.rigidbody.isKinematic = value;
		}
	}
	
	void Awake()
	{
		// The reach is the vertical distance from anchor to end at load, plus 0.1.
		handleLength = HandleStartTransform.transform.position.y - HandleEnd.transform.position.y;
		handleLength+= 0.1f; // Small delta to old pivot point
		targetPosition = HandleEnd.transform.position;
		nextBumpTime = -1f;
	}
	
	void Update()
	{
		// Bumps need 120 s since LeftPeriodicTableTime and 20 s in this level, and then repeat
		// every 10 s. The first qualifying frame only schedules the next bump, because
		// nextBumpTime starts at -1.
		if(Time.time >= leftPeriodicTableTime + waitForBumpAfterPeriodicTableSceneDuration 
		   && Time.timeSinceLevelLoad >= waitInSceneBeforeRecurringBumpStarts 
		   && Time.time > nextBumpTime)
		{
			if(nextBumpTime > 0)
			{
				HandleEnd.rigidbody.AddForce(new Vector3(2000,0,0));
			}
			nextBumpTime = Time.time+waitForRecurringBumpDuration;
		}
	}
	
	public void Drag(Vector3 toPosition)
	{
		// Kinematic, so forces and gravity no longer move the end while it is placed by hand.
		IsKinematic = true;
		
		Vector3 diff = toPosition - HandleStartTransform.transform.position;


		if(diff.magnitude < handleLength)
		{
			targetPosition = toPosition;
		}
		else
		{
			targetPosition = HandleStartTransform.transform.position + diff.normalized*handleLength;
		}
		
		// Keeps the end at least 0.5 below the anchor.
		if(targetPosition.y > HandleStartTransform.position.y-0.5f)
		{
			targetPosition.y = HandleStartTransform.position.y-0.5f;
		}
		
		// Eases toward the target. At 60 fps each step covers about a third of the remaining gap.
		HandleEnd.transform.position = Vector3.Lerp(HandleEnd.transform.position,targetPosition,Time.deltaTime*20);
		
		float zRot = Vector3.Angle(HandleStartTransform.transform.position - HandleEnd.transform.position, Vector3.up);
		// Vector3.Angle is unsigned, so this side test supplies the direction of the tilt.
		if(HandleStartTransform.transform.position.x > HandleEnd.transform.position.x)
		{
			zRot *= -1;
		}

		Quaternion r = Quaternion.identity;
		r.eulerAngles = new Vector3(0,0,zRot);
		HandleEnd.transform.rotation = r;
	}
	
	public void GiveBumb()
	{
		HandleEnd.rigidbody.AddForce(new Vector3(2000,2000,0));
	}
}
