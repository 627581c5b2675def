using UnityEngine;
using System.Collections;

/// <summary>
/// The camera that shows the blob beside the periodic table. It starts moved out by OutOffset;
/// EnterScene brings it to where it was placed, LeaveScene takes it out again.
/// </summary>
public class BlobCamera : MonoBehaviour
{
	public Vector3 OutOffset = new Vector3(0, -10, 0);
	public float Duration = 0.8f;
	
	private Vector3 inPosition;
	
	void Awake()
	{
		inPosition = transform.position;
		transform.position = inPosition + OutOffset;
	}
	
	public void EnterScene()
	{
		StopAllCoroutines();
		StartCoroutine(Move(inPosition, Ease.CubicEaseOut));
	}
	
	public void LeaveScene()
	{
		StopAllCoroutines();
		StartCoroutine(Move(inPosition + OutOffset, Ease.CubicEaseIn));
	}
	
	IEnumerator Move(Vector3 target, EaseDelegate ease)
	{
		Vector3 from = transform.position;
		float t = 0;
		while (t < Duration)
		{
			t += Time.deltaTime;
			transform.position = Vector3.Lerp(from, target, ease(Mathf.Min(t, Duration), 0, 1, Duration));
			yield return null;
		}
		transform.position = target;
	}
}
