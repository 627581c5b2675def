/*
 * Stores an object's starting pose in Awake and can snap it to face front (no rotation) or back
 * (180° about Y) in one call. Activate enables or disables the component and restores the stored
 * pose either way.
 */
using UnityEngine;

public class IntervalRotator : MonoBehaviour
{
	
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;
	
	private bool rotating = false;
	private float rotationLerpSpeed = 10.0f;
	private Quaternion targetRotation = Quaternion.identity;
	
	private bool showingFront = true;
	public bool ShowingFront { get{ return showingFront; } }
	
	void Awake()
	{
		// The pose Reset goes back to.
		defaultPosition = transform.position;
		defaultRotation = transform.rotation;
		targetRotation = transform.rotation;

	}

	void Update()
	{
	}
	
	/// <summary>
	/// This sets an absolute world rotation rather than turning relative to the current one, so
	/// repeated calls with the same side change nothing.
	/// </summary>
	public void ShowSide(bool front)
	{
		if(front)
		{
			var targetRotation = Quaternion.identity;
			targetRotation.eulerAngles = new Vector3(0,0,0);
			transform.rotation = targetRotation;
			showingFront = true;
		}
		else
		{
			var targetRotation = Quaternion.identity;
			targetRotation.eulerAngles = new Vector3(0,180,0);
			this.transform.rotation = targetRotation;
			showingFront = false;
		}
	}
	
	public void Activate(bool activate)
	{
		enabled = activate;
		// Reset runs on both enabling and disabling, so any side shown before is undone.
		Reset();
	}
	
	private void Reset()
	{
		this.transform.position = defaultPosition;
		this.transform.rotation = defaultRotation;
	}
}
