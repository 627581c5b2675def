/*
 * Turns one touch into camera panning. The first unused press is tracked, and once its path length
 * exceeds 30/dpiScale pixels the camera enters free mode and moves opposite to the finger. Free
 * mode ends one second after the touch is released if the camera has a target, or at once when the
 * camera gets a new target.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabDrag : SingleBehaviour<LabDrag> {

    public LabCamera Cam;

    STTouch touch;

    bool draging = false;

    Transform trans;

    Transform prevTarget;

    Vector3 rootPos;

    float timeOut = 0;
    
    Vector3 lastPos;

    float dpiScale;

    float dragDist;

    void Start() {
        draging = false;
        trans = transform;
        timeOut = 0;
        SimplyTouch.Instance.AddPriorityTouchDelegate(this.OnTouch, 0);
        // The scale is relative to 160 dpi, and a dpi of 0 falls back to 1. At 320 dpi the
        // threshold is 15 pixels and each pixel moves the camera by 0.015 units.
        if (Screen.dpi == 0) {
            dpiScale = 1;
        }
        else {
            dpiScale = Screen.dpi/160f;
        }

        SingleBehaviour<LabCamera>.Instance.OnLabCamNewTarget += OnLabCamNewTarget;
    }

    void OnTouch(List<STTouch> touches) {

        if (!this.enabled) return;

        if (touch != null) {
            if (touch.State == STTouchState.Hold) {
                Vector3 pos = touch.Position;

                Vector3 delta = pos - lastPos;

                // This adds path length rather than net displacement, so wiggling in place also
                // counts toward the threshold.
                dragDist = dragDist + delta.magnitude;

                lastPos = pos;

                if (!draging && dragDist > (30f/dpiScale)) {
                    draging = true;
                    Cam.StartFreeMode();
                }

                if (draging) {
                    delta = delta*(-0.03f/dpiScale);
                    
                    Cam.FreeMove(delta);
                }
            }
            else if (touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease) {
                // draging stays true after release. Update ends the drag after the timeout.
                touch = null;
            }

        }
        else {
            foreach (STTouch t in touches) {
                if (t.State == STTouchState.Press && !t.Used) {
                    lastPos = t.Position;
                    dragDist = 0;
                    touch = t;
                    draging = false;
                    timeOut = 0;
                    break;
                }
            }
        }
    }

    void Update() {
        if (draging && touch == null) {
            timeOut += Time.deltaTime;
            // Without a camera target the camera stays in free mode after release.
            if (timeOut > 1 && Cam.GetTarget() != null) {
                timeOut = 0;
                ReleaseDrag();
            }
        }
    }

    void OnLabCamNewTarget() {
        if (draging) {
            ReleaseDrag();
        }
    }

    void ReleaseDrag() {
        draging = false;
        Cam.StopFreeMode();
    }
}
