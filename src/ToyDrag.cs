/*
 * Lets a touch drag a toy by joining the toy's Box2D body to a helper body through a mouse joint.
 * Non-mini toys first play a scale bounce and use spawn collision filters for 15 physics steps,
 * and only then register for touches; mini blobs register at once. OnTouch claims a press near the
 * toy, FixedUpdate moves the joint target to the touch every physics step, and FixedUpdate
 * destroys the joint once the touch is cleared. When DestoyOnDrop is set and a ToyBox is known,
 * the drop strips the physics components, flies the toy into the box opening and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NativeBox2D;

public class ToyDrag : MonoBehaviour
{
  /// <summary>
  /// The z = 0 plane that GetPos intersects with touch rays to turn screen positions into world
  /// points.
  /// </summary>
  private static readonly Plane plane = new Plane(Vector3.forward, Vector3.zero);

/// <summary>
/// Marks the Blob as a toyt that can form working forms
/// </summary>
  public bool IsMiniBlob;
  
  private STTouch touch;
  public delegate void ToyDragDelegate();

  public event ToyDragDelegate OnToyDrag;
  public event ToyDragDelegate OnToyStopDrag;
  
  public LayerMask SpawnCategoryBits = 1;
  public LayerMask SpawnMaskBits = -1;

  public bool Draging = false;

  /// <summary>
  /// Dynamic body at the origin that serves as bodyA of the mouse joint; it is freed in OutroSeq or
  /// OnDestroy.
  /// </summary>
  private IntPtr tempBody;

  /// <summary>
  /// Nonzero only between StartDrag and StopDrag, so StopDrag can be called every physics step with
  /// no effect when there is no joint.
  /// </summary>
  private IntPtr mouseJoint = IntPtr.Zero;

  private Renderer rend;
  private Transform trans;
  private float orgScale;

/// <summary>
/// STPE Internal, Don't change
/// </summary>
  [HideInInspector]
  public ToyBox ToyBox;

/// <summary>
/// STPE Internal, Don't change
/// </summary>
  [HideInInspector]
  public GameObject ToyPrefab;

/// <summary>
/// STPE Internal, Don't change
/// </summary>
  [HideInInspector]
  public bool DestoyOnDrop;
  private bool introDone = false;
  private float scale;
  void Start()
  {
    BodyDef bd = new BodyDef(BodyType.DYNAMIC_BODY);
    bd.position = Vector2.zero;
    bd.bullet = false;
    bd.fixedRotation = false;
    tempBody = API.CreateBody(B2DWorld.Instance.World, bd);

    trans = transform;
    orgScale = trans.localScale.x;

    rend = GetComponent<Renderer>();
    if(rend == null)
        rend = GetComponentInChildren<Renderer>();

    // Non-mini toys register for touches at the end of SpawnProtection, so they cannot be grabbed
    // during the protection window; in the else branch IsMiniBlob is true, so the priority is
    // always Blob.
    if(!IsMiniBlob)
    {
      introDone = false;
      scale = 1f;
      StartCoroutine(SpawnProtection());
      StartCoroutine(IntroBounce());
    }
    else
    {
      SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, IsMiniBlob ? TouchPriority.Blob : TouchPriority.Toys);
    }
  }
  void Update()
  {
    if(!IsMiniBlob && introDone)
    {
      // Moves scale 10% of the way toward its target each frame: 0.75 while a box-bound toy is
      // dragged, 1 otherwise. For example, going from 1 toward 0.75 gives 1 + (0.75 - 1) * 0.1 =
      // 0.975.
      scale += ((DestoyOnDrop && Draging ? 0.75f : 1f) - scale) * 0.1f;
      transform.localScale = new Vector3(scale * orgScale, scale * orgScale, scale * orgScale);
    }
  }

  IEnumerator IntroBounce()
  {
    float t = 0f;
    float d = 0.8f;
  
    while(t < d)
    {
      t += Time.deltaTime;
      
      // Sine wobble whose amplitude of 0.35 fades linearly to zero at d = 0.8 s. At t = 0.1, s = 1
      // - 0.875 * sin(1.8) * 0.35 ≈ 0.70.
      float s = 1f - (1f - (t / d)) * Mathf.Sin(t * 18f) * 0.35f;
      
      trans.localScale = new Vector3(s * orgScale, s * orgScale, s * orgScale);
      
      yield return new WaitForEndOfFrame();
    }
    
    // t can overshoot d, so the scale snaps to exactly the original; introDone then lets Update
    // take over from scale 1.
    trans.localScale = new Vector3(orgScale, orgScale, orgScale);
    
    introDone = true;
  }
  
  IEnumerator SpawnProtection()
  {
    // save the layers and temp chaneg them
    B2DShape[] shapes = GetComponents<B2DShape>();
    
    // shouldn't be toys without shapes... but..., you know... just in case
    LayerMask startBits = 1;
    LayerMask startMaskBits = -1;
    
    foreach(B2DShape shape in shapes)
    {
      startBits = shape.catogoryBits;
      startMaskBits = shape.maskBits;

      shape.catogoryBits = SpawnCategoryBits;
      shape.maskBits = SpawnMaskBits;
      shape.groupIndex = 0;
      
      // A shape must be started before it has a fixture; the filter reaches Box2D only once that
      // fixture exists.
      if(!shape.Started)
        shape.Start();

      if(shape.fixture != IntPtr.Zero)
        shape.SetFilterData(shape.catogoryBits, shape.maskBits, shape.groupIndex);
    }
      // we need to give the toys at least one fixed update of time to be true to the box2d collision
      for(int i=0; i<15; i++)
      {
        yield return new WaitForFixedUpdate();
      }
        
    // and set them back
    foreach(B2DShape shape in shapes)
    {
      shape.catogoryBits = startBits;
      shape.maskBits = startMaskBits;
      shape.groupIndex = 0;
    
      if(shape.fixture != IntPtr.Zero)
        shape.SetFilterData(shape.catogoryBits, shape.maskBits, shape.groupIndex);
    }
    yield return new WaitForFixedUpdate();
    
    // Touch handling starts only here, after the original filters are back in place.
    SimplyTouch.Instance.AddPriorityTouchDelegate(OnTouch, IsMiniBlob ? TouchPriority.Blob : TouchPriority.Toys);
  }
  
  /// <summary>
  /// OutroSeq zeroes tempBody after freeing it, so this check keeps the helper body from being
  /// destroyed twice.
  /// </summary>
  void OnDestroy()
  {
    if(SimplyTouch.Instance != null)
      SimplyTouch.Instance.RemovePriorityTouchDelegate(OnTouch);

    if(tempBody != IntPtr.Zero)
      API.DestroyBody(B2DWorld.Instance.World, tempBody);
  }

  /// <summary>
  /// With no touch held, this claims the first unused press that lands inside the renderer bounds
  /// grown by 1.5 (0.75 on each side) and marks it Used. With a touch held, it waits for that touch
  /// to be released.
  /// </summary>
  void OnTouch(List<STTouch> touches)
  {
    if(touch == null)
    {
      foreach(STTouch t in touches)
      {
        if(t.State == STTouchState.Press && !t.Used)
        {
          Bounds bounds = rend.bounds;
          bounds.Expand(1.5f);
          
          Vector3 pos = GetPos(t);
          if(bounds.Contains(pos))
          {
            touch = t;
            touch.Used = true;
            Draging = true;
            
            StartDrag(GetPos(touch));
            
            if(OnToyDrag != null)
              OnToyDrag();
            
			break;
          }
        }
      }
    }
    else if(touch.State == STTouchState.Release || touch.State == STTouchState.ForceRelease)
    {
      // Clearing the touch only raises the stop event; the joint is removed by StopDrag on the
      // next FixedUpdate.
      touch = null;
      
      if(OnToyStopDrag != null)
        OnToyStopDrag();
    }
  }
  void FixedUpdate()
  {
    if(touch != null)
    {
      // The held touch is marked Used again on every step while the drag lasts.
      touch.Used = true;
      if(mouseJoint != IntPtr.Zero)
        API.MouseJointSetTarget(mouseJoint, GetPos(touch));
    }
    else
    {
      Draging = false;
      StopDrag();
    }
  }
  /// <summary>
  /// Joint force, frequency and damping all scale with the body's mass, so a body of mass 2 gets
  /// 200 for each.
  /// </summary>
  void StartDrag(Vector2 pos)
  {
    MouseJointDef def = new MouseJointDef();
    IntPtr body = GetComponent<B2DBody>().body;
    def.bodyB = body;
    def.bodyA = tempBody;
    def.collideConnected = false;
    def.target = pos;
    float mass = API.GetMass(body);
    def.maxForce = 100 * mass;
    def.frequencyHz = 100 * mass;
    API.SetAwake(body, true);
    def.dampingRatio = 100 * mass;
    mouseJoint = API.CreateMouseJoint(B2DWorld.Instance.World, def);
  }
  
  void StopDrag()
  {
    if(mouseJoint != IntPtr.Zero)
    {
      API.DestroyJoint(B2DWorld.Instance.World, mouseJoint);
      mouseJoint = IntPtr.Zero;
      
      // For box-bound toys, clearing introDone stops Update from overriding the outro's scaling,
      // and removing the touch delegate stops the toy from being grabbed again.
      if(!IsMiniBlob && DestoyOnDrop && ToyBox != null)
      {
        introDone = false;
        
        if(SimplyTouch.Instance != null)
          SimplyTouch.Instance.RemovePriorityTouchDelegate(OnTouch);
        StartCoroutine(OutroSeq(ToyBox.Opening.position));
      }
    }
  }
  
  /// <summary>
  /// Order matters: bodies are deactivated, then stick connections to them are removed, then shapes
  /// and bodies are destroyed, then the helper body is freed. A physics step passes between the
  /// stages, and only after all of them does the toy fly into the box.
  /// </summary>
  IEnumerator OutroSeq(Vector3 target)
  {
    // disable
    foreach(B2DBody body in GetComponents<B2DBody>())
    {
      body.SetBodyActive(false);
    }
    yield return new WaitForFixedUpdate();
    
    foreach(B2DBody body in GetComponents<B2DBody>())
    {
      if(SingleBehaviour<BlobController>.Instance != null)
        SingleBehaviour<BlobController>.Instance.RemoveStickConnectedTo(body.body);
    }
    yield return new WaitForFixedUpdate();
    
    // clean
    foreach(B2DShape shape in GetComponents<B2DShape>())
    {
      Destroy(shape);
    }
    foreach(B2DBody body in GetComponents<B2DBody>())
    {
      Destroy(body);
    }
    
    API.DestroyBody(B2DWorld.Instance.World, tempBody);
    // Zeroed so OnDestroy does not free the helper body a second time.
    tempBody = IntPtr.Zero;
    
    yield return new WaitForFixedUpdate();

    // fly tiny to box
    float t = 0f;
    float d = 0.2f;

    float sx = trans.position.x;
    float sy = trans.position.y;
    // The scale relative to the original, which the loop multiplies back in.
    float ss = trans.localScale.x / orgScale;
    
    float cx = target.x - sx;
    float cy = target.y - sy;
    // Change needed to end at 0.2 of the original scale; for example, starting from ss = 0.75
    // gives cs = -0.55.
    float cs = (0.2f) - ss;
    
    while(t < d)
    {
      t += Time.deltaTime;
      
      // depDone scales the position and scale offsets, so a value of 1 puts the toy on the box
      // opening at 0.2 scale; z is forced to 0.
      float depDone = Ease.QuadEaseIn(t, 0f, 1f, d);

      trans.position = new Vector3(sx + cx * depDone, sy + cy * depDone, 0f);
      float ts = ss + cs * depDone;
      trans.localScale = new Vector3(ts * orgScale, ts * orgScale, ts * orgScale);

      yield return new WaitForEndOfFrame();
    }
    
    ToyBox.RemoveToy(this);
    
    Destroy(gameObject);
  }
  
  Vector3 GetPos(STTouch touch)
  {
    Ray ray = SimplyTouch.Instance.MainCamera.ScreenPointToRay(touch.Position);
    
    float result;
    plane.Raycast(ray, out result);
    
    return ray.GetPoint(result);
  }
  
  /// <summary>
  /// Reapplies the mass-scaled joint settings, for use after the body's mass has changed during a
  /// drag.
  /// </summary>
  public void UpdateJoint()
  {
    if(mouseJoint != IntPtr.Zero)
    {
      IntPtr body = GetComponent<B2DBody>().body;
      float mass = API.GetMass(body);
      API.MouseJointSetMaxForce(mouseJoint, 100 * mass);
      API.MouseJointSetFrequency(mouseJoint, 100 * mass);
      API.MouseJointSetDampingRatio(mouseJoint, 100 * mass);
    }
  }
}
