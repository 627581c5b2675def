/*
 * Tracks one touch at a time from SimplyTouch, raycasting from its press point to find a
 * GridComponent and calling OnClicked on it. Dragging more than minDrag world units releases the
 * component without picking it, while releasing the touch passes the still-held component to
 * OnPickedComponent subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridComponentPicker : MonoBehaviour {
	public delegate void PickedComponentDelegate(GridComponent gridComponent);
	/// <summary>
	/// Event invoked when component has been selected.
	/// </summary>
	public event PickedComponentDelegate OnPickedComponent;
	
	private int priority;
	private STTouch touch;
	private GridComponent clickedGridComponent;
	
	private Vector2 startTouchPosition = Vector2.zero;
	/// <summary>
	/// Distance in world units, compared against positions converted through the main camera.
	/// </summary>
	private float minDrag = 1;

	void Start(){
		SimplyTouch.Instance.AddPriorityTouchDelegate (OnTouch, priority);
	}
	
	private void OnTouch(List<STTouch> touches){
		// Takes only the first unused touch in the Press state; other touches are ignored until
		// this one is released.
		if (touch == null) {
			for (int i = 0; i < touches.Count; i++) {
				if (!touches[i].Used && 
				    touches[i].State == STTouchState.Press) {
					OnNewTouch(touches[i]);
					break;
				}
			}
		}else if (touch.State == STTouchState.Release || 
		          touch.State == STTouchState.ForceRelease) {
			OnTouchRelease();
		}else{
			// Keeps the tracked touch marked used for as long as it is held.
			touch.Used = true;
		}
	}
	
	private void Update(){
		if (clickedGridComponent) {
			float dist = (GetPos(startTouchPosition)-GetPos(touch.Position)).magnitude;
			// Example: start at world x 0 and current x 1.5 gives 1.5, which exceeds 1, so the
			// component is released and cleared while the touch itself stays tracked.
			if (dist > minDrag) {
				clickedGridComponent.OnReleased();
				clickedGridComponent = null;
			}
		}
	}
	
	private void OnNewTouch(STTouch newTouch) {
		touch = newTouch;
		touch.Used = true;
		startTouchPosition = newTouch.Position;
		clickedGridComponent = FindGridComponent();
		if (clickedGridComponent) {
			clickedGridComponent.OnClicked();
		}
	}
	
	private void OnTouchRelease() {
		if (touch == null) {
			return;
		}
		// Hands the touch back as unused before it is forgotten.
		touch.Used = false;
		if (clickedGridComponent && OnPickedComponent != null) {
			OnPickedComponent(clickedGridComponent);
			clickedGridComponent.OnReleased();
		}
		clickedGridComponent = null;
		touch = null;
	}
	
	private GridComponent FindGridComponent(){
		GridComponent ret = null;
		RaycastHit hit;
		// When nothing is struck the hit stays default, its collider is null, and null is
		// returned.
		Physics.Raycast(GetPos(startTouchPosition), Vector3.forward, out hit);
		if (hit.collider) {
			ret = hit.collider.GetComponent<GridComponent>();
		}
		return ret;
	}
	
	private Vector3 GetPos(Vector2 position){
		Vector3 ret = Camera.main.ScreenToWorldPoint(position);
		return ret;
	}
}
