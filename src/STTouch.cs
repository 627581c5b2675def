/*
 * Holds one pointer's screen position, lifecycle state and frame count, and projects that position
 * into world space through a camera, defaulting to SimplyTouch's main camera.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class STTouch {
	/// <summary>
	/// Finger id for device touches; the mouse proxy leaves it at 0.
	/// </summary>
	public int Index;
	public Vector2 Position;
	public STTouchState State;
	
	public int FramesDown;
	/// <summary>
	/// The proxies reset this every frame; priority buttons set it to claim the touch so later
	/// buttons skip it.
	/// </summary>
	public bool Used;

    /// <summary>
    /// Set by STTouchProxy for touches seen this frame; tracked touches left unset are released.
    /// </summary>
    public bool Processed;

    public STTouch() {
        Index = 0;
        Position = Vector2.zero;
        State = STTouchState.Release;
        Used = false;
    }

    public Vector3 WorldPositionAtZ(float z, Camera camera = null) {
        if(camera == null) {
            camera = SimplyTouch.Instance.MainCamera;
        }

        // Orthographic cameras take depth directly, while perspective cameras intersect the ray
        // with a z plane.
        if(camera.orthographic) {
            return ScreenPositionAtDepth(camera, z);
        } else {
            return ScreenPositionAtDepthOnPlane(z, camera);
        }
    }

    public Vector3 ScreenPositionAtDepth(Camera camera, float depth) {
        return camera.ScreenToWorldPoint(new Vector3(Position.x, Position.y, depth));
    }

    public Vector3 ScreenPositionAtDepth(float depth) {
        return SimplyTouch.Instance.MainCamera.ScreenToWorldPoint(new Vector3(Position.x, Position.y, depth));
    }

    public Ray ToRay() {
        return SimplyTouch.Instance.MainCamera.ScreenPointToRay(Position);
    }

    public Vector3 ScreenPositionAtDepthOnPlane(float depth, Camera camera = null) {
        
        // The plane faces +Z through z = depth, so depth 5 returns the point where the touch ray
        // crosses z = 5.
        var plane = new Plane(Vector3.forward, new Vector3(0, 0, depth));
        
        if (camera == null) {
			camera = SimplyTouch.Instance.MainCamera;
		}
        
        var ray = camera.ScreenPointToRay(Position);

        float distance;
		plane.Raycast(ray, out distance);
		return ray.GetPoint(distance);
        
    }

}
