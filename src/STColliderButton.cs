using System.Collections.Generic;
using UnityEngine;


/*
 * Written to allow multiple buttons but can be used for a single button.
 * Use multiple game object instances of this component
 * to create multiple button areas.
 * Can be multi button compatible.
 */

// Force colider to exist on the attached game object
[RequireComponent(typeof(Collider))]
public class STColliderButton : MonoBehaviour {

    /// <summary>
    /// When set, a touch that is already down and slides onto the button can start it, not only a
    /// fresh press.
    /// </summary>
    public bool AllowRollover = false;
    /// <summary>
    /// When set, releasing anywhere still counts as a release rather than a cancel.
    /// </summary>
    public bool AllowRollout = false;

    /// <summary>
    /// Cache the camera that is associated with the colider.
    /// </summary>
    public Camera MainCamera;

    // Colider for the holder
    private Collider coll;

    /// <summary>
    /// True when the tracked touch began as a Hold rather than a Press, i.e. it slid onto the
    /// button.
    /// </summary>
    [HideInInspector]
    public bool Rollover = false;

    // Touch Data Holder
    private STTouch touch;

    // Delegate def for events
    public delegate void STColliderButtonDelegate(STColliderButton button);
    public event STColliderButtonDelegate OnSTColliderButtonRelease;
    public event STColliderButtonDelegate OnSTColliderButtonCancel;
    public event STColliderButtonDelegate OnSTColliderButtonPress;

    /// <summary>
    /// Chooses between the ordered priority listeners and the plain OnTouch event; it is read only
    /// in Start and OnDestroy, so change it before Start.
    /// </summary>
    public bool UsePrioity = false;
    public int Prioity = 0;

    /// <summary>
    /// True while a touch is being tracked by the button.
    /// </summary>
    public bool IsDown{
        get { return touch != null; }
    }

    // Called after Awake with the options having been followed
    void Start() {
        // cache the main camera if we have not specified it already.
        if (MainCamera == null) {
            // Needs SimplyTouch.Instance to exist by the time this Start runs.
            MainCamera = SimplyTouch.Instance.MainCamera;
        }

        // lets setup our individual button

        // cache the colider
        coll = collider;

        // Attach the delegate for handling any and all throws of touch data
        if (UsePrioity) {
            SimplyTouch.Instance.AddPriorityTouchDelegate(OnPriorityTouch, Prioity);
        } else {
            SimplyTouch.Instance.OnTouch += OnTouch;
        }
    }

    // Called when the component is destryed.
    void OnDestroy() {
        // SimplyTouch may already be destroyed during scene teardown, in which case there is
        // nothing to unregister.
        if (SimplyTouch.Instance == null) return;
        // remove the delegate we logged to SimplyTouch on startup else it will spawn errors as the object has been destroyed.
        if (UsePrioity) {
            SimplyTouch.Instance.RemovePriorityTouchDelegate(OnPriorityTouch);
        } else {
            SimplyTouch.Instance.OnTouch -= OnTouch;
        }
    }

    // The delegates to handle the touch
    void OnPriorityTouch(List<STTouch> touches) {
        if (!enabled) return;
        ProcessTouches(touches);
    }

    void OnTouch(List<STTouch> touches) {
        // sanity
        if (!enabled) return;
        ProcessTouches(touches);
    }

    void ProcessTouches(List<STTouch> touches) {
        // are we already tracking a touch?
        if (touch != null) {
            // While a touch is tracked, every other touch is ignored until this one reaches
            // Release or ForceRelease.
            if (touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease) {
                // terminate the touch.
                Ray ray = MainCamera.ScreenPointToRay(touch.Position);
                RaycastHit hit;
                // Rays are cast at most 100 units from the camera; a collider farther away never
                // registers.
                if (coll.Raycast(ray, out hit, 100.0f) || AllowRollout) {
                    // release touch has left us hovering over the button
                    if (OnSTColliderButtonRelease != null) OnSTColliderButtonRelease(this);
                } else {
                    // cancel as the relase has left us outside of the button
                    if (OnSTColliderButtonCancel != null) OnSTColliderButtonCancel(this);
                }

                // reset the touch.
                touch = null;
            }
        } else {
            // check for new touch inside button

            for (int i = 0; i < touches.Count; i++) {
                // Precedence makes the Used check apply only without rollover, so a rollover
                // button can take a touch that a priority button has already claimed.
                if (AllowRollover ? (touches[i].State != STTouchState.Release && touches[i].State != STTouchState.ForceRelease) : touches[i].State == STTouchState.Press && !touches[i].Used) {

                    Rollover = touches[i].State != STTouchState.Press;

                    Ray ray = MainCamera.ScreenPointToRay(touches[i].Position);
                    RaycastHit hit;
                    if (coll.Raycast(ray, out hit, 100.0f)) {
                        // assign the pressed touch to the touch handler
                        touch = touches[i];

                        if (UsePrioity) {
                            // Marking it Used keeps later non-rollover listeners in the same frame
                            // from taking the same touch.
                            touch.Used = true;
                        } 
                        
                        // OnPress event
                        if (OnSTColliderButtonPress != null) OnSTColliderButtonPress(this);
                        // Only the first touch that hits the collider is tracked.
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when at least one of the three button events has a subscriber.
    /// </summary>
    internal bool GotListeners() {
        return OnSTColliderButtonRelease != null ||
               OnSTColliderButtonCancel != null ||
               OnSTColliderButtonPress != null;
    }

}
