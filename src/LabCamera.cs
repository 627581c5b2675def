/*
 * Moves the lab camera toward a target transform or, in free mode, toward a position changed by
 * drag input. It then clamps the camera so each wall transform lies at or beyond its viewport
 * edge. The camera is written to the transform before each wall test, because the viewport
 * conversions use its current position. In free mode each clamped axis is written back into
 * freeModePos, so dragging past a wall does not build up an offset. Nothing moves while the scene
 * switch is fading.
 */
using UnityEngine;

public class LabCamera : SingleBehaviour<LabCamera> {

    Transform target;

    public delegate void LabCameraDelegate();
    public event LabCameraDelegate OnLabCamNewTarget;

	public Transform LeftWall;
	public Transform RightWall;
	public Transform TopWall;
	public Transform BottomWall;
	
	Transform trans;
	Camera cam;
	
	bool freeMode = false;
	Vector3 freeModeRootPos;
	
	Vector3 freeModePos;
	SceneSwitch sceneSwitch;
    
    void Start () {
		trans = transform;
		cam = camera;
		
		sceneSwitch = SingleBehaviour<SceneSwitch>.Instance;
    }
    
    void Update () {
        // This reads as (no free mode and no target) or fading.
        if (!freeMode && target == null || sceneSwitch.Faiding) return;

        Vector3 tarPos;
		Vector3 lp, rp, bp, tp;
		Vector3 pos = transform.position;

		if (freeMode)
		{
			Vector3 newPos = transform.position; 
			newPos.x = freeModePos.x; newPos.y = freeModePos.y; 
			// Free mode eases toward the dragged position here at 10 per second, and the clamped
			// result is applied directly below.
			tarPos = pos + (newPos - pos)*10.0f* Time.deltaTime;
			transform.position = tarPos;
		}
		else 
		{
			tarPos = new Vector3(target.position.x, target.position.y, transform.position.z);
		}
        
        transform.position = tarPos;
        
        lp = cam.WorldToViewportPoint(LeftWall.position);
        // A left wall at or right of the left viewport edge is visible. For example, with the wall
        // at x = -5 and the edge at x = -6, the camera shifts right by 1.
        if (lp.x >= 0) {
            lp.x = 0;  
            freeModePos.x = tarPos.x = tarPos.x + (LeftWall.position.x - cam.ViewportToWorldPoint(lp).x);
			
		}
        
        transform.position = tarPos;

		rp = cam.WorldToViewportPoint(RightWall.position);
		if (rp.x <= 1) {
		    rp.x = 1;
		    freeModePos.x = tarPos.x = tarPos.x + (RightWall.position.x - cam.ViewportToWorldPoint(rp).x);
		}

		transform.position = tarPos;

		tp = cam.WorldToViewportPoint(TopWall.position);
		if (tp.y <= 1) {
		    tp.y = 1;
		    freeModePos.y = tarPos.y = tarPos.y + (TopWall.position.y - cam.ViewportToWorldPoint(tp).y);
		}

		transform.position = tarPos;

		bp = cam.WorldToViewportPoint(BottomWall.position);
		if (bp.y >= 0) {
		    bp.y = 0;
		    freeModePos.y = tarPos.y = tarPos.y + (BottomWall.position.y - cam.ViewportToWorldPoint(bp).y);
		}
        
        if (freeMode)
		{
			transform.position = tarPos;
		}
		else 
		{
			// Target mode applies the clamped position only at 5 per second, so the camera glides.
			transform.position = pos + (tarPos - pos)*5.0f* Time.deltaTime;
		}
	}

    internal void StartFreeMode()
    {
        freeMode = true;
		freeModePos = trans.position;
    }

    internal void StopFreeMode()
    {
        freeMode = false;
    }

    internal void FreeMove(Vector3 move)
    {
		freeModePos = freeModePos + move;
    }

    internal void SetTarget(Transform trans)
    {
        target = trans;
        // Listeners are told only about a non-null target.
        if (target != null && OnLabCamNewTarget != null) OnLabCamNewTarget();
    }

    internal Transform GetTarget()
    {
        return target;
    }
}
