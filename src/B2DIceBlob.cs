/*
 * Builds a dynamic Box2D body from a mesh's triangles, lets the user drag it with a mouse joint,
 * and copies its position and angle into the base blob fields every physics step. BuildMeshBlob
 * must run before the other methods, because they all use the body handle it creates. Drag presses
 * and collision contacts are passed as hits to the BlobIceBlock on the same object, which Start
 * looks up. DestroyBlob releases the native joint and bodies, and OnDestroy also calls it.
 */
using System;
using UnityEngine;

public class B2DIceBlob : AB2DBlob {
	public Mesh CollisionMesh;
  public float Width;
	public LayerMask ToyShield2CatogoryBits = 1;
	public LayerMask ToyShield2MaskBits = -1;
	
	IntPtr centerBody;
  IntPtr mouseJoint;
  IntPtr tempBody;
	int Edges;
	Vector2 LastPos;
	/// <summary>
	/// One native fixture handle per mesh triangle, filled by BuildMeshBlob.
	/// </summary>
	IntPtr[] fixtuers;
  
  private BlobIceBlock bib;
  
  public void Start(){
    this.bib=GetComponent<BlobIceBlock>();
  }
  
  public void Reset(){
    this.bib.Reset();
  }

  public void BuildMeshBlob (Vector3 spawnPos) {
    // Counts triangles as vertices divided by three, so a 12-vertex mesh gives 4; this count later
    // scales the drag joint's frequency.
    Edges = CollisionMesh.vertices.Length/3;
    NativeBox2D.BodyDef bd = new NativeBox2D.BodyDef(NativeBox2D.BodyType.DYNAMIC_BODY);
    bd.position = new Vector2(spawnPos.x,spawnPos.y);
    bd.bullet=false;
    bd.fixedRotation=false;
    bd.gravityScale = 1;
    bd.userData= CollisionTag.Blob;
		
		centerBody = NativeBox2D.API.CreateBody(B2DWorld.Instance.World, bd);
    
    NativeBox2D.ShapeDef shape = new NativeBox2D.ShapeDef(MaxDensity);		
    shape.friction = 0.2f;
    shape.restitution = 0.1f;
    // Shapes that share a negative group index never collide with each other, so the triangle
    // fixtures and the circle added below don't collide among themselves.
    shape.groupIndex = -2;
    Vector2 [] vectors =new Vector2[3];


    {
			int [] indecies= CollisionMesh.GetIndices(0);
			fixtuers = new IntPtr[indecies.Length/3];
			for (int i=0;i<indecies.Length;i+=3){
				// Each triangle takes its three indices in reverse order, which flips its winding.
				vectors[2]=CollisionMesh.vertices[indecies[i]];
				vectors[1]=CollisionMesh.vertices[indecies[i+1]];
				vectors[0]=CollisionMesh.vertices[indecies[i+2]];
				fixtuers[i/3]=NativeBox2D.API.AddPolygonShape(centerBody, vectors, vectors.Length, shape);
			}
		}
		Width = CollisionMesh.bounds.size.x;
		
		// A second body built from the same definition but with no fixtures; it serves as body A
		// of the mouse joint.
		tempBody = NativeBox2D.API.CreateBody(B2DWorld.Instance.World, bd);
    mouseJoint = IntPtr.Zero;
		// The nearly massless circle, half the mesh width in radius and with its own category and
		// mask bits, is added only when a LabCamera instance exists.
		if(SingleBehaviour<LabCamera>.Instance != null){
    NativeBox2D.ShapeDef gShape = new NativeBox2D.ShapeDef(0.0001f);
			gShape.groupIndex = -2;
			gShape.catogoryBits = ToyShield2CatogoryBits;
			gShape.maskBits = ToyShield2MaskBits;
			NativeBox2D.API.AddCircleShape(centerBody, Width*0.5f, gShape);
		}
  }

  void OnDestroy() {
    DestroyBlob();
  }
  
  /// <summary>
  /// The position is read before the body is destroyed and is returned with z set to zero; it stays
  /// zero when the body or the world is already gone.
  /// </summary>
  public override Vector3 DestroyBlob(){
    Vector2 pos = Vector2.zero;
    // The joint goes before the bodies it connects.
    // Once the world is freed, the joint and bodies went with it, and only the handles are cleared.
    if (mouseJoint != IntPtr.Zero) {
      if(B2DWorld.Instance.World != IntPtr.Zero)
        NativeBox2D.API.DestroyJoint(B2DWorld.Instance.World, mouseJoint);
      mouseJoint = IntPtr.Zero;
    }
    if (centerBody != IntPtr.Zero) {
      if(B2DWorld.Instance.World != IntPtr.Zero){
        NativeBox2D.API.GetPosition(centerBody, out pos);
        NativeBox2D.API.DestroyBody(B2DWorld.Instance.World, centerBody);
      }
      centerBody = IntPtr.Zero;
    }
    if (tempBody != IntPtr.Zero) {
      if(B2DWorld.Instance.World != IntPtr.Zero)
        NativeBox2D.API.DestroyBody(B2DWorld.Instance.World, tempBody);
      tempBody = IntPtr.Zero;
    }
    return pos;
  }

  /// <summary>
  /// In build mode dragging does nothing. Otherwise the press point counts as a hit, the body gets
  /// a small upward push, and a mouse joint toward pos is created with frequency 100 × mass ×
  /// Edges, so mass 2 with 4 edges gives 800.
  /// </summary>
  public override void StartDrag(Vector2 pos) {
    if(this.BuildMode){
      return;
    }
    this.bib.Hit(pos,1f,false);
    NativeBox2D.API.ApplyForceToCenter(centerBody, new Vector2(0f,20));
    NativeBox2D.MouseJointDef md = new NativeBox2D.MouseJointDef();
    md.bodyB = centerBody;
    md.bodyA = tempBody;
    md.collideConnected = true;
    md.target = pos;
    md.maxForce = 1000;
    md.frequencyHz = 100*NativeBox2D.API.GetMass(centerBody)*Edges;
    NativeBox2D.API.SetAwake(centerBody, true);
    md.dampingRatio = 600;
    mouseJoint = NativeBox2D.API.CreateMouseJoint(B2DWorld.Instance.World, md);
  }

  /// <summary>
  /// Returns at once when no joint exists, so a release without a drag does nothing.
  /// </summary>
  public override void StopDrag() {
    if (mouseJoint == IntPtr.Zero) {
      return;
    }
    NativeBox2D.API.DestroyJoint(B2DWorld.Instance.World, mouseJoint);
    mouseJoint = IntPtr.Zero;
  }

  /// <summary>
  /// Reads the body's pose into Center and Angle, keeps the previous Velocity, and stores this
  /// step's displacement as LastPos minus Center; while dragging, MouseTarget is passed to the
  /// joint each step.
  /// </summary>
  void FixedUpdate() {
    NativeBox2D.API.GetPosition(centerBody,out this.Center);
    this.Angle = NativeBox2D.API.GetAngle(centerBody);
    this.LastFrameVelocity = this.Velocity;
    this.Velocity = this.LastPos - this.Center;
    this.LastPos = this.Center;

    if (mouseJoint != IntPtr.Zero) {
      NativeBox2D.API.MouseJointSetTarget(mouseJoint, MouseTarget);
    }
  }
  
  public override void PushBlob(Vector2 normal, Vector2 velocity, Vector2 point) {
    // Applies 20% of the given velocity as a linear impulse at the contact point.
    NativeBox2D.API.ApplyLinearImpulse(centerBody, velocity*0.2f, point);
  }
  
  public void OnCollsion(B2DCollisionData data, float force) {
    // Contacts whose first world point is exactly zero are ignored; the others count as a weaker
    // hit than a drag press.
    if(data.WorldManifold.pointA == Vector2.zero){
      return;
    }
    this.bib.Hit(data.WorldManifold.pointA,0.5f,true);
  }
  
  /// <summary>
  /// Adds the value straight to the linear velocity, so the body's mass does not scale it.
  /// </summary>
  public override void AddForce(Vector2 force) {
    Vector2 vel;
    NativeBox2D.API.GetLinearVelocity(centerBody, out vel);
    vel +=force;
    NativeBox2D.API.SetLinearVelocity(centerBody,vel);
  }
  /// <summary>
  /// Returns the current linear velocity.
  /// </summary>
  public override Vector2 GetForce() {
    Vector2 vel;
    NativeBox2D.API.GetLinearVelocity(centerBody, out vel);
    return vel;
  }
  public override float GetMass() {
    return NativeBox2D.API.GetMass(centerBody);
  }
}
