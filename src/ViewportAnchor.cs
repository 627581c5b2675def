/*
 * Keeps an object at a fixed x/y offset from an anchor point in a camera's viewport. XAnchor and
 * YAnchor values 0, 1 and 2 map to viewport 0, 0.5 and 1. CorrectPosition applies the offset on
 * Start, and in the editor while Locked it does so on every render. UpdateAnchor does the reverse
 * and records the current offset as Anchor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ViewportAnchor : MonoBehaviour {
	
	public Vector2 Anchor;
	
	public Camera ViewportCamera;
	
	public bool PixelCorrect;
	
	[IntList(new string[] { "Left", "Center", "Right" }, new int[] { 0, 1, 2 })]
	public int XAnchor;
	
	[IntList(new string[] { "Bottom", "Center", "Top" }, new int[] { 0, 1, 2 })]
	public int YAnchor;
	
	public bool Locked;
	
	void Start() {
		Locked = false;
		CorrectPosition();
	}
	
	public void CorrectPosition() {
		Vector3 anchorPos = ViewportCamera.ViewportToWorldPoint(new Vector3(XAnchor*0.5f, YAnchor*0.5f, transform.position.z));
		Vector3 pos = transform.position;
		
		pos.x = anchorPos.x + Anchor.x;
		pos.y = anchorPos.y + Anchor.y;

		// Floors the screen coordinates so the object sits on whole pixel boundaries. For example,
		// 100.7 becomes 100.
		if (PixelCorrect) {
			Vector3 scr = ViewportCamera.WorldToScreenPoint(pos);
			scr.x = Mathf.Floor(scr.x);
			scr.y = Mathf.Floor(scr.y);
			pos = ViewportCamera.ScreenToWorldPoint(scr);
		}

		transform.position = pos;
	}
	
	void OnRenderObject() {
		if (Application.isEditor && Locked) {
			CorrectPosition();
		}
	}
	
	public void UpdateAnchor() {
		Vector3 anchorPos = ViewportCamera.ViewportToWorldPoint(new Vector3(XAnchor*0.5f, YAnchor*0.5f, 0));
		// The anchor is sampled at depth 0 here, while CorrectPosition uses the object's own z.
		Anchor.x = transform.position.x - anchorPos.x;
		Anchor.y = transform.position.y - anchorPos.y;
	}
}
