/*
 * Drives a pull-down chart that the user drags vertically with touch. Pulling it far enough, or
 * tapping it, auto-drags it off the bottom and loads the "PeriodicTable" scene. Update runs a
 * state machine with four branches: auto-dragging, following a held touch, triggering the auto
 * drag, and idling at rest. Every branch only sets yTarget, and the transform eases toward it.
 * OnTouch, registered with SimplyTouch, claims or releases the single tracked touch, while
 * hasDraggedFromStartPosition tells a drag apart from a tap. A loop sound's volume follows the gap
 * between position and target.
 */
using UnityEngine;

using System.Collections.Generic;

public class PulldownChart : MonoBehaviour
{
    [HideInInspector]
    public static bool StartPulledDown = false;

    public ScreenHandle ScreenHandle;

    public Camera OrthographicCamera;

    public Collider Collider;

    public Transform StageBottom;
    
    private STTouch touch;
    private float yStart;
    private float yTarget;
    public bool InteractionEnabled = true;
    
    private float yPosStartAutoDragDown;
    private float yPosForceAutoDragDown;
    private float yPosBottom;
    private float dragSpeed = 4;
    
    private Vector3 prevTouchPosition = Vector3.zero;
    
    private bool isAutoDragging;
    private bool lastDragWasDown;
    private bool hasDraggedFromStartPosition;
    
    private float ropeLength;
    
    private Transform blobTransform;

    void Start()
    {
        blobTransform = BlobController.Instance.transform;
        SimplyTouch.Instance.AddPriorityTouchDelegate( OnTouch, TouchPriority.PulldownChart );
        
        //positions and such
        prevTouchPosition = transform.position;

        yStart = transform.position.y;
        yTarget = transform.position.y;
        // Thresholds scale with the camera size, e.g. a size of 10 gives 9 and -5.
        yPosStartAutoDragDown = OrthographicCamera.orthographicSize * 0.9f;
        yPosForceAutoDragDown = OrthographicCamera.orthographicSize * -0.5f;

		ropeLength = transform.position.y - StageBottom.position.y;
		
        // The bottom lies one rope length below the camera's lower edge.
        yPosBottom = -OrthographicCamera.orthographicSize - ropeLength;
                
        if ( StartPulledDown )
        {
            Vector3 pos = transform.position;
        
            pos.y = yPosBottom;
            
            transform.position = pos;

            DragUp( );
            StartPulledDown = false;
			AudioManager.Play( "curtainUp" );
        }

		AudioManager.PreLoad( "curtainDown" );
    }

    void Update()
    {
        // Cleared every frame.
        ScreenHandle.IsKinematic = false;
    
        bool isDragging = false;

        if ( isAutoDragging )
        {            
            // The direction comes from the target rather than from movement, because DragDown puts
            // the target below and DragUp puts it above.
            bool isDraggingDown = yTarget < transform.position.y;
        
            if ( isDraggingDown && ReachedBottom( ) )
            {
            	Application.LoadLevel( "PeriodicTable" );
            	// This is set after LoadLevel is called.
            	SceneSwitch.SkipNextFadeIn = true;
            }
            else if ( !isDraggingDown && ReachedTop( ) )
            {
                isAutoDragging = false;
            }
        }
        else if ( touch != null )
        {   
            Vector3 moveVector = GetPos( touch );
            
            bool trayIsMovingDown = moveVector.y < prevTouchPosition.y;
            bool trayIsBelowStart = moveVector.y < ( OrthographicCamera.orthographicSize - ropeLength );
            
            // While the finger is above camera size minus rope length, downward motion is ignored,
            // so the chart can be pulled only when the finger starts low enough.
            bool dontMove = trayIsMovingDown && !trayIsBelowStart;
            if ( !dontMove )
            {
                Vector3 a = moveVector - prevTouchPosition;
                
                yTarget += a.y;
            }

            ScreenHandle.Drag( moveVector );
            
            prevTouchPosition = moveVector;
            
            // This persists after release, so a downward last drag lets the chart fall once it
            // sits at or below the upper threshold.
            lastDragWasDown = yTarget < transform.position.y;

            //check if we have moved the tray from its position
            if ( Mathf.Abs( transform.position.y - yStart ) > 0.05f )
            {
                hasDraggedFromStartPosition = true;
            }

            isDragging = true;
        }
        else if ( ReachedForcedAutoDragDown( ) || ( ReachedAutoDragDown( ) && lastDragWasDown ) )
        {
            DragDown( );
        }
        else
        {
            float toyDragThreshhold = 11;

            if ( blobTransform.position.y > toyDragThreshhold )
            {
                // The chart lifts 0.7 above rest while the blob is higher than 11 units.
                yTarget = yStart + 0.7f;
            }
            else
            {
                yTarget = yStart;
            }
        }

        if ( !isAutoDragging )
        {
            float dragDiff = Mathf.Abs( yTarget - transform.position.y );
            
            // The sound is suppressed when resting near the top and not held.
            bool playCurtainEffect = transform.position.y >= yStart - 0.1f && !isDragging;
            if ( dragDiff > 0.05f && !playCurtainEffect )
            {
                if ( !audio.isPlaying )
                {
                    audio.Play( );
                }
            
                // Volume grows with the gap, e.g. a gap of 0.55 gives 0.5.
                audio.volume = Mathf.Clamp01( dragDiff - 0.05f );
            }
            else if( audio.isPlaying )
            {
                audio.Stop( );
            }
        }
        else if ( audio.isPlaying )
        {
            audio.volume -= Time.deltaTime;
        }

        // Each frame covers the fraction deltaTime*4 of the remaining distance, about 6.7% at 60
        // fps, so the chart approaches yTarget without exactly reaching it.
        float yPos = Mathf.Lerp( transform.position.y, yTarget, Time.deltaTime * dragSpeed );
        Vector3 pos = transform.position;
        pos.y = yPos;
        transform.position = pos;
    }

    public void DragDown( )
    {
        // The sound and ambience change fire only when the drop starts.
        if ( !isAutoDragging )
        {
            AudioManager.Play( "curtainDown", false );
            RoomAmbience.SetPlaying( false );
        }
        
        isAutoDragging = true;
        // The target lies 0.1 below yPosBottom so the eased motion can actually reach the <= check
        // in ReachedBottom.
        yTarget = yPosBottom - 0.1f;

        ScreenHandle.GiveBumb( );
    }

    void DragUp( )
    {        
        yTarget = yStart;
        isAutoDragging = true;

        ScreenHandle.GiveBumb( );
    }

    bool ReachedTop( )
    {
        return transform.position.y > yPosStartAutoDragDown;
    }

    bool ReachedBottom( )
    {
        return transform.position.y <= yPosBottom;
    }

    bool ReachedAutoDragDown( )
    {
        return transform.position.y <= yPosStartAutoDragDown;
    }

    bool ReachedForcedAutoDragDown( )
    {
        return transform.position.y <= yPosForceAutoDragDown;
    }
	
	private void OnTouch( List<STTouch> touches )
	{
		if( !active )
		{
            return;
        }
        
		if ( !InteractionEnabled )
		{
			return;
		}
	
		if ( touch == null )
		{			
				foreach( STTouch t in touches )
				{
					if( t.State == STTouchState.Press && !t.Used )
					{
						Bounds b = Collider.bounds;
						// Expand grows the box size by 1.5 on each axis, which makes the grab area
						// more forgiving.
						b.Expand( 1.5f );
						
						Vector3 pos = GetPos( t );
						
						if( b.Contains( pos ) )
						{
							// The touch is marked used before OnNewTouch, so it stays claimed even
							// when auto-dragging refuses it.
							t.Used = true;
							OnNewTouch( t );
						
							return;
						}
					}
				}	
		}
		else
		{
			 if( touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease )
			 {
				OnTouchRelease( );
			 }
			 else
			 {
				// Claiming the touch every frame keeps other handlers from acting on it.
				touch.Used = true;
			 }
		}
	}
	
	private void OnNewTouch( STTouch newTouch )
	{
		if ( isAutoDragging )
		{
			return;
		}
	
	    touch = newTouch;
	
        touch.Used = true;
	    prevTouchPosition = GetPos( newTouch );
	    
	}
	
	private void OnTouchRelease()
	{		
		touch = null;
		
		if ( !isAutoDragging )
		{
		    yTarget = yStart;
		}

		// A release that never moved the chart more than 0.05 from yStart counts as a tap and
		// drops the chart.
		if ( !hasDraggedFromStartPosition )
		{
		    DragDown( );
		}
		
		hasDraggedFromStartPosition = false;
	}

    private Vector3 GetPos( STTouch touch )
    {
        Vector3 result = OrthographicCamera.ScreenToWorldPoint( touch.Position );
        // Forcing z to the chart's own depth keeps Bounds.Contains and the drag deltas in the
        // chart's plane.
        result.z = transform.position.z;

        return result;
    }
}
