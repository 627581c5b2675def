/*
 * Acts as a singleton touch hub that, two frames after Start, picks a touch proxy on handheld
 * devices or a mouse proxy on desktops. Each frame it gives the proxy a fresh list to submit into.
 * When the proxy reports a change, that list goes first to the priority delegates in descending
 * priority, then to OnTouch subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimplyTouch : MonoBehaviour {

    public interface TouchProxy {
		bool Update();
        void ForceRelease();
    }

    [SerializeField]
    TouchProxy proxy;

    [SerializeField]
    List<STTouch> activeTouch;


    List<PriorityTouchDelegate> priorityTouchDelegates;
    
	public Camera MainCamera;
	
	public delegate void OnTouchDelegate(List<STTouch> touches);
	public event OnTouchDelegate OnTouch;
	
	public delegate void OnPriorityTouchDelegate(List<STTouch> touches);

    public static SimplyTouch Instance;
    private bool started;

    void Awake() {	
		// Assigned in Awake so the proxies and buttons can reach it from their constructors or
		// Start.
		Instance = this;
        activeTouch = new List<STTouch>();
        priorityTouchDelegates = new List<PriorityTouchDelegate>();
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	void Start () {
		StartCoroutine(StartLater());
	}

    IEnumerator StartLater() {
        
        // Two end-of-frame waits come before any input handling; Update ignores frames until
        // started is set.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        started = true;
		// Other device types leave proxy null, so no touches are dispatched.
		switch (SystemInfo.deviceType) {
			case DeviceType.Handheld:
				proxy = new STTouchProxy();
				break;
			case DeviceType.Desktop:
				proxy = new STMouseProxy();
				break;
		}
	}
	
	void Update() {
        if (!started) return;

        // A new list each frame leaves last frame's list untouched for anyone holding it; proxies
        // fill it through SubmitTouch.
        activeTouch = new List<STTouch>();
		
		if (proxy != null && proxy.Update()) {
			
		    for (var i = 0; i < priorityTouchDelegates.Count; i ++ ) {
                priorityTouchDelegates[i].Delegate(activeTouch);
		    }
			
			if (OnTouch != null) OnTouch(activeTouch);
		}
    }


    /// <summary>
    /// Pausing asks the proxy to force-release its touches and notifies OnTouch subscribers.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if(paused) {
            ForceRelease();
        }
    }


    public void ForceRelease() {
        if (proxy != null) {
            if (activeTouch == null) {
                activeTouch = new List<STTouch>();
            }

            proxy.ForceRelease();

            // Only OnTouch subscribers see the force-released touches; priority delegates are not
            // called here.
            if (OnTouch != null) OnTouch(activeTouch);
        }
    }

    struct PriorityTouchDelegate{
        public OnPriorityTouchDelegate Delegate;
        public int Priority;

        public PriorityTouchDelegate(OnPriorityTouchDelegate dg, int priority) {
            this.Delegate = dg;
            this.Priority = priority;
        }
    }

    public void AddPriorityTouchDelegate(OnPriorityTouchDelegate dg, int priority) {
        priorityTouchDelegates.Add(new PriorityTouchDelegate(dg, priority));
        // Sorted descending, so priority 10 runs before 1; equal priorities have no guaranteed
        // order because List.Sort is unstable.
        priorityTouchDelegates.Sort(delegate(PriorityTouchDelegate a, PriorityTouchDelegate b) {
            if (a.Priority == b.Priority)
                return 0;
            return (a.Priority > b.Priority) ? -1 : 1;
        });
    }

    public bool RemovePriorityTouchDelegate(OnPriorityTouchDelegate dg) {
        for (var i = 0; i < priorityTouchDelegates.Count; i++) {
            if (priorityTouchDelegates[i].Delegate == dg) {
                // Removes the first entry whose delegate matches and returns false when none does.
                priorityTouchDelegates.Remove(priorityTouchDelegates[i]);
                return true;
            }
        }
        return false;
    }

    public void SubmitTouch(STTouch touch) {
		activeTouch.Add(touch);
	}
}
