/*
 * Turns the left mouse button into one reused STTouch, steps it through Press, Hold and Release
 * each frame, and submits it to SimplyTouch only while the button is held.
 */
using UnityEngine;

public class STMouseProxy : SimplyTouch.TouchProxy {

    [SerializeField]
    STTouch mouseTouch;
    [SerializeField]
    SimplyTouch st;

	public STMouseProxy(){
		st = SimplyTouch.Instance;
	
		mouseTouch = new STTouch();
	}
	
	public bool Update() {
		
		bool mouseButton = Input.GetMouseButton(0);
		
		STTouchState lastState = mouseTouch.State;
		Vector2 lastPosition = mouseTouch.Position;
		
		
		// A click gives Press on its first frame and Hold on later frames, then Release on the
		// frame the button goes up.
		switch (mouseTouch.State) {
			case STTouchState.Press:
				mouseTouch.State = mouseButton ? STTouchState.Hold : STTouchState.Release;
				break;
			case STTouchState.Hold:
				mouseTouch.State = mouseButton ? STTouchState.Hold : STTouchState.Release;
				break;
			case STTouchState.Release:
				mouseTouch.State = mouseButton ? STTouchState.Press : STTouchState.Release;
				break;
		}
		
		mouseTouch.Used = false;
		
		// On the release frame the touch is not submitted, so listeners run but get no touch from
		// this proxy.
		if (mouseButton == true)
		{
			mouseTouch.Position.x = Mathf.Clamp(Input.mousePosition.x, 0, Screen.width);
			mouseTouch.Position.y = Mathf.Clamp(Input.mousePosition.y, 0, Screen.height);
			mouseTouch.FramesDown++;
			st.SubmitTouch(mouseTouch);
		}
		else {
			mouseTouch.FramesDown = 0;
		}

		return (lastState != mouseTouch.State || lastPosition != mouseTouch.Position);
	}
	
	public void ForceRelease() {
	}
}
