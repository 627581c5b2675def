using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drags the current blob body with a touch: a fresh press on the blob claims the touch and
/// starts a mouse joint, the joint follows the touch, and a release lets the blob go.
/// </summary>
public class BlobDrag : SingleBehaviour<BlobDrag>
{
	public delegate void OnBlobTouchDelegate(Vector3 pos);
	public event OnBlobTouchDelegate OnBlobTouch;
	
	[HideInInspector]
	public AB2DBlob blob;
	[HideInInspector]
	public bool Draging;
	/// <summary>
	/// Set near the tool buttons, so a press there only counts inside the blob itself.
	/// </summary>
	[HideInInspector]
	public bool DontExpandArea;
	public float ExpandFactor = 1.5f;
	
	private STTouch touch;
	
	void Start()
	{
		SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, TouchPriority.Blob);
	}
	
	void OnDestroy()
	{
		if (SimplyTouch.Instance != null) SimplyTouch.Instance.RemovePriorityTouchDelegate(OnTouch);
	}
	
	void OnTouch(List<STTouch> touches)
	{
		if (blob == null || !blob.enabled) return;
		
		if (touch != null)
		{
			if (touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease)
			{
				StopDrag();
				return;
			}
			touch.Used = true;
			blob.MouseTarget = touch.WorldPositionAtZ(0);
			return;
		}
		
		float radius = BlobController.Instance.MainDescription.Radius * (DontExpandArea ? 1f : ExpandFactor);
		foreach (STTouch t in touches)
		{
			if (t.State != STTouchState.Press || t.Used) continue;
			Vector3 pos = t.WorldPositionAtZ(0);
			if (((Vector2)pos - blob.Center).magnitude > radius) continue;
			
			t.Used = true;
			touch = t;
			Draging = true;
			blob.MouseTarget = pos;
			blob.StartDrag(pos);
			if (OnBlobTouch != null) OnBlobTouch(pos);
			return;
		}
	}
	
	void StopDrag()
	{
		touch = null;
		Draging = false;
		if (blob != null) blob.StopDrag();
	}
	
	void OnApplicationPause(bool paused)
	{
		if (paused && touch != null) StopDrag();
	}
}
