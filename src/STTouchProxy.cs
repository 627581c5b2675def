/*
 * Tracks Unity touches as pooled STTouch objects keyed by finger id and turns each frame's phases
 * into Press, Hold and Release. Pressed and held touches are submitted to SimplyTouch, and
 * released ones go back to the pool. The return value tells SimplyTouch whether anything began,
 * moved, held, ended or vanished this frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class STTouchProxy : SimplyTouch.TouchProxy{
    Stack<STTouch> touchPool;
    List<STTouch> touchList;
    SimplyTouch st;

	public STTouchProxy(){
		st = SimplyTouch.Instance;
		touchPool = new Stack<STTouch>();
		touchList = new List<STTouch>();
		
		// Preallocates 100 touches; once all are in use, new fingers are ignored until one is
		// released.
		for (int i = 0; i < 100; i++ ) {
            touchPool.Push(new STTouch());
		}
	}
	
	public bool Update() {
		var res = false;

        // flag all touches as not processed.
        for (var i = 0; i < touchList.Count; i++) {
            touchList[i].Processed = false;
        }

        List<STTouch> releaseList = null;
		
		foreach (Touch unityTouch in Input.touches) {
	
			STTouch t = null;
		
			switch (unityTouch.phase) {	
				case TouchPhase.Began:
					if (touchPool.Count == 0) continue;
					t = touchPool.Pop();
					if (t == null) continue;
					
					touchList.Add(t);
		
                    t.Processed = true;
					t.Index = unityTouch.fingerId;
					t.State = STTouchState.Press;
					t.FramesDown = 0;
					
					st.SubmitTouch(t);
					res = true;
					
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					t = GetTouchById(unityTouch.fingerId);
					if (t == null) continue;
					
					t.State = STTouchState.Hold;
					t.FramesDown++;

					st.SubmitTouch(t);
					res = true;
					break;
					
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					t = GetTouchById(unityTouch.fingerId);
					if (t == null) continue;
					
					// Ended touches get Release but are not submitted; they are pooled only after
					// the loop, so a Began later in this frame cannot pop and overwrite them.
					t.State = STTouchState.Release;
					touchList.Remove(t);
                    if (releaseList == null) releaseList = new List<STTouch>();
                    releaseList.Add(t);
					res = true;
					break;
					
			}

			if (t == null) continue;
			
			t.Used = false;
		
			if (t.Position != unityTouch.position) {
				res = true;
			}
			
			t.Position = unityTouch.position;
		}

        // Walks backwards so RemoveAt skips no entry; any tracked touch not seen this frame is
        // released.
        for( var i = touchList.Count - 1; i >= 0; i -- ) {
            var touch = touchList[i];
            if(!touch.Processed) {
            
                touch.State = STTouchState.Release;
                touchList.RemoveAt(i);
                if (releaseList == null) releaseList = new List<STTouch>();
                releaseList.Add(touch);
                res = true;
            }
        }

        if (releaseList != null) {
            foreach(var releaseTouch in releaseList) {
                touchPool.Push(releaseTouch);                
            }
        }

		return res;
    }
	
	/// <summary>
	/// Marks every tracked touch ForceRelease, submits it and returns it to the pool, then empties
	/// the tracking list.
	/// </summary>
	public void ForceRelease() {
        foreach(STTouch t in touchList) {            
			t.State = STTouchState.ForceRelease;            
            touchPool.Push(t);
            st.SubmitTouch(t);
        }
        
        touchList.Clear();
    }
	
	/// <summary>
	/// Linear search by finger id that also flags the match as processed, so the end-of-frame sweep
	/// keeps it.
	/// </summary>
	STTouch GetTouchById(int index) {
		for (int i = 0; i < touchList.Count; i++) {
			var t = touchList[i];
			if (t.Index == index) {
                t.Processed = true;
				return t;
			}
		}
	    Debug.Log("Could not find a active touch for this finger, this is NOT suppose to happen!");
	    
	    return null;
	}
}
