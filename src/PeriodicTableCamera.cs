/*
 * Pans and zooms an orthographic camera over a table of grid components with one- and two-finger
 * touch, and plays a scripted exit from the scene. OnTouch claims up to two touches into touch0
 * and touch1. Update turns their movement since the previous frame into a drag or a pinch that
 * changes targetPosition and orthographicSize. It then eases the camera toward targetPosition
 * every frame. Drag, pinch and release clamp targetPosition with GetBoundPosition, which relies on
 * cameraWidth and cameraHeight being refreshed first. LeaveScene blocks input, aims below the
 * table, and loads "Lab" once OnReachedTarget has fired for that target.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeriodicTableCamera : SingleBehaviour<PeriodicTableCamera> {

    public DeviceLockFilter HighResDeviceLockFilter;

    /// <summary>
    /// Limits for orthographicSize during a pinch; Start raises minZoom to minZoomLowRes when
    /// HighResDeviceLockFilter has not passed.
    /// </summary>
    private float minZoom = 10;
    private float maxZoom = 40;

    private float minZoomLowRes = 18;

    private STTouch touch0 = null;
    private STTouch touch1 = null;

    private Camera camera;

    private float cameraHeight;
    private float cameraWidth;

    private Vector2 startTouchPosition0 = Vector2.zero;
    private Vector2 startTouchPosition1 = Vector2.zero;

    private Vector2 prevTouchPosition0 = Vector2.zero;
    private Vector2 prevTouchPosition1 = Vector2.zero;

    private float startZoom = 1f;
    private float zoomScale = 1f;

    private float lastDistance;

    private Vector3 targetPosition = Vector3.zero;

    private float lerpSpeed = 10f;

    private bool firstTime = true;

    private bool leaveScene = false;
    private bool reachedTarget = false;

    private float speedMultiplier = 1f;

    /// <summary>
    /// The outer padding applies while a finger is down, so the view can overscroll 3 units
    /// further; releasing re-clamps with boundsPadding, and the lerp eases it back.
    /// </summary>
    private float boundsPadding = 8;
    private float outerBoundsPadding = 11;

    private float elementDisplayHeight = 7;

    public delegate void ReachedTargetDelegate(bool up);

    public event ReachedTargetDelegate OnReachedTarget;

    void Start () {
        SimplyTouch.Instance.OnTouch += OnTouch;

        camera = GetComponent<Camera>();
        // Reference size for GetCameraZoomRatio, so the ratio starts at 1.
        startZoom = camera.orthographicSize;

        UpdateCameraDimensions(false);

        if (!HighResDeviceLockFilter.Passed) minZoom = minZoomLowRes;

    }

    /// <summary>
    /// Measures the visible world area from the screen corners; e.g. orthographicSize 10 on a 16:9
    /// screen gives height 20 and width about 35.6. It must run after any zoom change and before
    /// GetBoundPosition.
    /// </summary>
    public void UpdateCameraDimensions(bool updatePosition = true)
    {

        Vector2 rightTop = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, camera.nearClipPlane));
        Vector2 leftBottom = camera.ScreenToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));

        cameraWidth = rightTop.x - leftBottom.x;
        cameraHeight = rightTop.y - leftBottom.y;

    }

    public void LeaveScene() {

        leaveScene = true;

        // Centres the camera so its top edge sits 2 units below the table's lower bound; this
        // target is not clamped.
        targetPosition.y = GridComponentsHandler.Instance.TableBounds.min.y - cameraHeight / 2 - 2;

        reachedTarget = false;

    }

    void Update () {

        //Center Camera
        if (firstTime) {
            if (GridComponentsHandler.Instance.CurrentGridComponent != null) {
                this.targetPosition = GridComponentsHandler.Instance.CurrentGridComponent.transform.position;
            }

            this.targetPosition.z = transform.position.z;
            this.targetPosition = GetBoundPosition(this.targetPosition, boundsPadding);

            Vector3 position = transform.position;
            position.x = targetPosition.x;
            transform.position = position;

            firstTime = false;
        }

        if (!leaveScene) {
            if (touch0 != null) {
                if (touch1 != null) {
                    HandlePinch();
                }
                else {
                    HandleDrag();
                }

                // Stored after handling, so the next frame's delta covers one frame of movement.
                prevTouchPosition0 = touch0.Position;
                if (touch1 != null) prevTouchPosition1 = touch1.Position;
            }
        }

        // Only the vertical distance is checked, with a 1-unit tolerance.
        bool atTargetPosition = Mathf.Abs(transform.position.y - targetPosition.y) < 1f;
        if (atTargetPosition && !reachedTarget) {
            if (OnReachedTarget != null) OnReachedTarget(leaveScene);
            reachedTarget = true;
        }

        // LeaveScene resets reachedTarget, so the load waits until the camera nears the exit
        // target.
        if (leaveScene && reachedTarget) {
            Application.LoadLevel("Lab");
        }

        // At 60 fps t is about 0.17, closing roughly a sixth of the remaining gap each frame.
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * lerpSpeed);
    }

    private void HandleDrag() {

        // Converts the finger movement to world units and subtracts it, so the content follows the
        // finger.
        Vector3 distance = GetPos(touch0.Position) - GetPos(prevTouchPosition0);

        targetPosition.x -= distance.x * speedMultiplier;
        targetPosition.y -= distance.y * speedMultiplier;

        UpdateCameraDimensions();

        targetPosition = GetBoundPosition(targetPosition, outerBoundsPadding);
    }

    private void HandlePinch() {

        // Each finger's movement is added separately, so two fingers moving together pan twice as
        // far as one.
        float distY0 = GetPos(prevTouchPosition0).y - GetPos(touch0.Position).y;
        float distY1 = GetPos(prevTouchPosition1).y - GetPos(touch1.Position).y;

        targetPosition.y += distY0;
        targetPosition.y += distY1;

        float distX0 = GetPos(prevTouchPosition0).x - GetPos(touch0.Position).x;
        float distX1 = GetPos(prevTouchPosition1).x - GetPos(touch1.Position).x;

        targetPosition.x += distX0;
        targetPosition.x += distX1;

        Vector3 prevDist = GetPos(prevTouchPosition0) - GetPos(prevTouchPosition1);
        Vector3 dist = GetPos(touch0.Position) - GetPos(touch1.Position);

        // Positive when the fingers close, which grows orthographicSize (zooms out). E.g. spacing
        // 6 to 4 gives diff 2, so size 20 targets 22. MoveTowards then caps the change at 60 ×
        // deltaTime, which is 1 unit per frame at 60 fps.
        float diff = prevDist.magnitude - dist.magnitude;


        float targetZoom = Mathf.Clamp(camera.orthographicSize + diff, minZoom, maxZoom);
        camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, targetZoom, Time.deltaTime * 60);

        UpdateCameraDimensions();

        targetPosition = GetBoundPosition(targetPosition, outerBoundsPadding);
    }

    private float GetDistance(Vector2 pos1, Vector2 pos2) {
        Vector2 dist = pos1 - pos2;

        dist.x /= Screen.height;
        dist.y /= Screen.width;

        return dist.magnitude;
    }

    /// <summary>
    /// Keeps the view edges inside the table bounds widened by padding, with extra room below
    /// scaled by zoom. E.g. max.y 0, padding 8 and cameraHeight 20 cap y at -2. If the view exceeds
    /// the bounds, the min check runs last and wins.
    /// </summary>
    private Vector3 GetBoundPosition(Vector3 position, float padding) {

        //Y
        if (position.y > GridComponentsHandler.Instance.TableBounds.max.y + padding - cameraHeight / 2) position.y = GridComponentsHandler.Instance.TableBounds.max.y + padding - cameraHeight / 2;
        if (position.y < GridComponentsHandler.Instance.TableBounds.min.y - padding - elementDisplayHeight * GetCameraZoomRatio() + cameraHeight / 2) position.y = GridComponentsHandler.Instance.TableBounds.min.y - padding - elementDisplayHeight * GetCameraZoomRatio() + cameraHeight / 2;

        //X
        if (position.x > GridComponentsHandler.Instance.TableBounds.max.x + padding - cameraWidth / 2) position.x = GridComponentsHandler.Instance.TableBounds.max.x + padding - cameraWidth / 2;
        if (position.x < GridComponentsHandler.Instance.TableBounds.min.x - padding + cameraWidth / 2) position.x = GridComponentsHandler.Instance.TableBounds.min.x - padding + cameraWidth / 2;

        return position;
    }

    /// <summary>
    /// touch0 takes the first pressed touch and touch1 the next distinct pressed one, possibly in
    /// the same event.
    /// </summary>
    private void OnTouch(List<STTouch> touches) {

        if (leaveScene) return;

        if (touch0 == null) {
            foreach (STTouch touch in touches) {
                if (touch.State == STTouchState.Press) {
                    OnNewTouch0(touch);
                    break;
                }
            }
        }
        else {
            // Dropping touch0 also drops touch1, and a finger still held is never promoted, since
            // only touches in the Press state are claimed.
            if (touch0.State == STTouchState.Release || touch0.State == STTouchState.ForceRelease) {
                OnTouchRelease0();
            }
        }
        if (touch0 != null && touch1 == null) {

            foreach (STTouch touch in touches) {
                if (touch.State == STTouchState.Press && touch != touch0) {
                    OnNewTouch1(touch);
                    break;
                }
            }

        }
        else if (touch1 != null) {

            if (touch1.State == STTouchState.Release || touch1.State == STTouchState.ForceRelease) {
                OnTouchRelease1();
            }
        }
    }

    private void OnNewTouch0(STTouch newTouch) {
        touch0 = newTouch;
        touch0.Used = true;

        prevTouchPosition0 = newTouch.Position;
        startTouchPosition0 = newTouch.Position;
    }

    private void OnNewTouch1(STTouch newTouch) {
        touch1 = newTouch;
        touch1.Used = true;

        prevTouchPosition1 = newTouch.Position;
        startTouchPosition1 = newTouch.Position;
    }

    private void OnTouchRelease0() {
        touch0 = null;
        touch1 = null;

        // Pulls the target back within the tighter boundsPadding once the fingers lift.
        targetPosition = GetBoundPosition(targetPosition, boundsPadding);
    }

    /// <summary>
    /// Above 1 when zoomed out, which widens the allowed space below the table.
    /// </summary>
    private float GetCameraZoomRatio() {
        return camera.orthographicSize / startZoom;
    }

    private void OnTouchRelease1() {
        touch1 = null;
    }

    private Vector3 GetPos(Vector2 position) {
        // Overwriting z keeps the differences between converted points in the plane.
        Vector3 pos = Camera.main.ScreenToWorldPoint(position);
        pos.z = transform.position.z;

        return pos;
    }

}
