/*
 * Wraps a mesh-shaped Box2D body set up from a BlobDescription: the mesh is scaled by MeshScale,
 * the gravity scale comes from SuperHeavyness, and spin is damped by RotationFriction. Every
 * physics step reapplies Restitution, Friction and a per-triangle density to each fixture, so
 * changes to those base fields take effect while the blob is alive. Dragging sets the gravity
 * scale to 1, and StopDrag restores the heavy value. BuildMeshBlob must run first, since every
 * other method uses the body it creates.
 */
using System;
using UnityEngine;

public class B2DMeshBlob : AB2DBlob {
  public float Width;
	public LayerMask ToyShield2CatogoryBits = 1;
	public LayerMask ToyShield2MaskBits = -1;

	IntPtr centerBody;
  IntPtr mouseJoint;
  IntPtr tempBody;
	int Edges;
	Vector2 LastPos;
	IntPtr[] fixtuers;
	float rotationFriction;
	float SuperHeavyness;

  public void BuildMeshBlob (BlobDescription bd, Vector3 spawnPos, float spawnAngle) {
    Mesh msh =bd.ShapeMesh;
    rotationFriction =bd.RotationFriction;
    Edges = msh.vertices.Length/3;
    NativeBox2D.BodyDef bdef = new NativeBox2D.BodyDef(NativeBox2D.BodyType.DYNAMIC_BODY);
    bdef.position = new Vector2(spawnPos.x,spawnPos.y);
    bdef.bullet=false;
    bdef.fixedRotation=false;
    this.SuperHeavyness = bd.SuperHeavyness;
    // Gravity scale is 1 + 4 × SuperHeavyness, so 0.5 gives 3; StopDrag reapplies the same
    // formula.
    bdef.gravityScale = 1+SuperHeavyness*4;
    bdef.userData= CollisionTag.Blob;
    bdef.angle = spawnAngle;
		
		centerBody = NativeBox2D.API.CreateBody(B2DWorld.Instance.World, bdef);
  
    NativeBox2D.ShapeDef shape = new NativeBox2D.ShapeDef(MaxDensity);		
    shape.friction = Friction;
    shape.restitution = Restitution;
    shape.groupIndex = -2;
    Vector2 [] vectors =new Vector2[3];


      // Vertices are scaled by MeshScale before use and taken in reversed index order, which flips
      // each triangle's winding.
      int [] indecies= msh.GetIndices(0);
      fixtuers = new IntPtr[indecies.Length/3];
      for (int i=0;i<indecies.Length;i+=3){
        vectors[2]=msh.vertices[indecies[i]]*bd.MeshScale;
        vectors[1]=msh.vertices[indecies[i+1]]*bd.MeshScale;
        vectors[0]=msh.vertices[indecies[i+2]]*bd.MeshScale;
        fixtuers[i/3]=NativeBox2D.API.AddPolygonShape(centerBody, vectors, vectors.Length, shape);
      }
		// Width uses the scaled bounds, so the circle added below matches the scaled mesh.
		Width = msh.bounds.size.x*bd.MeshScale;

		// A body with no fixtures, built from the same definition, that serves as body A of the
		// mouse joint.
		tempBody = NativeBox2D.API.CreateBody(B2DWorld.Instance.World, bdef);
    mouseJoint = IntPtr.Zero;

		// The nearly massless circle with its own category and mask bits is added only when a
		// LabCamera instance exists.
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
  /// zero if the body or the world is already gone.
  /// </summary>
  public override Vector3 DestroyBlob(){
    Vector2 pos = Vector2.zero;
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

  public override void StartDrag(Vector2 pos) {
    if(this.BuildMode){
      return;
    }
    NativeBox2D.MouseJointDef md = new NativeBox2D.MouseJointDef();
    md.bodyB = centerBody;
    md.bodyA = tempBody;
    md.collideConnected = true;
    md.target = pos;
    // While dragged, the body falls at normal gravity whatever its heaviness; the joint frequency
    // is 100 × mass × Edges.
    NativeBox2D.API.SetGravityScale(centerBody,1);
    md.maxForce = 1000;
    md.frequencyHz = 100*NativeBox2D.API.GetMass(centerBody)*Edges;
    NativeBox2D.API.SetAwake(centerBody, true);
    md.dampingRatio = 600;
    mouseJoint = NativeBox2D.API.CreateMouseJoint(B2DWorld.Instance.World, md);
  }

  public override void StopDrag() {
    if (mouseJoint == IntPtr.Zero) {
      return;
    }
    NativeBox2D.API.DestroyJoint(B2DWorld.Instance.World, mouseJoint);
    mouseJoint = IntPtr.Zero;
    // The heavy gravity scale is restored only after a real drag, because the early return skips
    // this line.
    NativeBox2D.API.SetGravityScale(centerBody, 1+this.SuperHeavyness*4);
  }

  void FixedUpdate() {
    NativeBox2D.API.GetPosition(centerBody,out this.Center);
    this.Angle = NativeBox2D.API.GetAngle(centerBody);
    this.LastFrameVelocity = this.Velocity;
    // Velocity is this step's displacement, stored as LastPos minus Center.
    this.Velocity = this.LastPos - this.Center;
    this.LastPos = this.Center;
    if(rotationFriction!=0){
      float angVel = NativeBox2D.API.GetAngularVelocity(centerBody);
      // Each step removes that fraction of the spin: with RotationFriction 0.1, an angular
      // velocity of 2 becomes 1.8.
      angVel -= angVel*rotationFriction;
      NativeBox2D.API.SetAngularVelocity(centerBody,angVel);
    }
    foreach(IntPtr shapePtr in fixtuers){
      NativeBox2D.API.SetRestitution(shapePtr,Restitution);
      NativeBox2D.API.SetFriction(shapePtr,Friction);
      // Density is MaxDensity divided by the triangle count, so 8 over 4 triangles gives 2 per
      // fixture; this replaces the MaxDensity set at build time.
      NativeBox2D.API.SetDensity(shapePtr,MaxDensity/this.Edges);
    }
    if (mouseJoint != IntPtr.Zero) {
      NativeBox2D.API.MouseJointSetTarget(mouseJoint, MouseTarget);
    }
  }
 
  public override void PushBlob(Vector2 normal, Vector2 velocity, Vector2 point) {
    NativeBox2D.API.ApplyLinearImpulse(centerBody, velocity*0.2f, point);
  }
  
  /// <summary>
  /// Replaces the linear velocity with the given vector, while AddForce adds to it.
  /// </summary>
  public override void ApplyForce(Vector2 force) {
    NativeBox2D.API.SetLinearVelocity(centerBody,force);
  }
  
  public override void AddForce(Vector2 force) {
    Vector2 vel;
    NativeBox2D.API.GetLinearVelocity(centerBody, out vel);
    vel +=force;
    NativeBox2D.API.SetLinearVelocity(centerBody,vel);
  }
  /// <summary>
  /// Returns the linear velocity, not a force.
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
