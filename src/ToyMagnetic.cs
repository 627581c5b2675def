/*
 * While the blob is magnetic, or is charged and not a gas, this pulls the toy's Box2D body and the
 * blob toward each other with a fixed-size push that is split by their masses. The body and its
 * mass are read once in Start, so later mass changes are not picked up.
 */
using UnityEngine;
using System;

public class ToyMagnetic : MonoBehaviour
{
  BlobController bc;
  Transform bct;

  IntPtr body;
  Transform trans;

  IntPtr[] fixtures;
  float mass;

  void Start()
  {
    bc = SingleBehaviour<BlobController>.Instance;
    bct = bc.transform;

    trans = transform;

    // just to be save..., dafuq you need toy parts without...huh...
    if(!GetComponent<B2DBody>().Started)
      GetComponent<B2DBody>().Start();

    body = GetComponent<B2DBody>().body;
    mass = NativeBox2D.API.GetMass(body);
  }

  void Update()
  {
    if(bc.MainDescription.Magnetic || (bc.StatusData.Voltage > 0 && bc.MainDescription.ShapeType != BlobShapeType.GAS))
    {
      float imass = bc.GetMass();
      float fullMass = imass + mass;

      Vector2 dist = trans.position - bct.position;
      float pref = Math.Max(1f - (dist.magnitude / 8), 0);

      // Any distance under 8 gives a flat strength of 2.5; at 8 or more the strength is 0.
      if ( pref != 0 )
        pref = 2.5f;
      
   
      Vector2 velA;
      NativeBox2D.API.GetLinearVelocity(body, out velA);
      
      Vector2 force = Vec2.New((dist.normalized * pref));
      // dist points from the blob to the toy, so negating it pulls the toy inward. With a blob
      // mass of 3 and a toy mass of 1, the toy gains 2.5 * 0.75 = 1.875 of velocity toward the
      // blob.
      velA += (force*-(imass/fullMass));

      NativeBox2D.API.SetLinearVelocity(body, velA);

      bc.AddForce(force * (mass/fullMass));
    }
  }
}
