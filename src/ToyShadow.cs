/*
 * Each frame this merges the bounds of the toy's renderers, casts a ray straight down from their
 * center at z = 0, and puts the shadow mesh at the hit point. The shadow shrinks and fades the
 * farther the hit is, and the renderer is hidden when nothing is hit within MaxDistance.
 */
using UnityEngine;

public class ToyShadow : MonoBehaviour
{
  private Transform mbt;
  
  public ToyShadowHandler Toy;

  public float MaxDistance;
  public LayerMask CollideLayers = -1;
  public float ShadowDepth = 0.2f;
  public float ZOffset = 0f;
  public Color ShadowColor;

  private Renderer rend;
  private Material mat;
  private Transform trans;

  private float maxScale;
  private float minScale;

  void Start()
  {
    rend = GetComponent<MeshRenderer>();
    mat = rend.material;
    trans = transform;
    
    mbt = Toy.transform;
  }
  
  void Update()
  {
    Bounds tbb = new Bounds();

    foreach(Renderer r in Toy.GetComponentsInChildren<Renderer>())
    {
      // A new Bounds is centered at the origin, so the first renderer's bounds replace it and
      // later renderers are added to them.
      if(tbb.center == Vector3.zero)
        tbb = r.bounds;
      else
        tbb.Encapsulate(r.bounds);
    }

    maxScale = tbb.size.x;
    // The shadow width goes from the full toy width for a hit at distance 0 down to half the width
    // at MaxDistance.
    minScale = maxScale * 0.5f;

    Vector3 pos = tbb.center;
    pos.z = 0;
    Ray ray = new Ray(pos, Vector3.down);
    float scaleRange = maxScale - minScale;
    

    RaycastHit hit;
    
    if(Physics.Raycast(ray, out hit, MaxDistance, CollideLayers.value))
    {
      float percentToHit = hit.distance / MaxDistance;
      if(percentToHit <= 1.0f)
      {
        float tExtend = hit.distance * 0.5f;

        float depth = ShadowDepth;
        ShadowDepth shad = hit.collider.GetComponent<ShadowDepth>();

        if(shad != null)
          depth = shad.Depth;

        // The shadow is raised by half the hit distance minus the depth; for example, a hit at 2
        // with depth 0.2 puts it 0.8 above the hit point.
        trans.position = new Vector3(hit.point.x, hit.point.y + (tExtend-depth), hit.point.z + ZOffset);
        
        // With MaxDistance 4, a hit at 2 and a width of 3, percentToHit is 0.5, so shadowScale is
        // 3 - 0.5 * 1.5 = 2.25 and alpha is halved.
        float shadowScale = maxScale - percentToHit * scaleRange;
        mat.SetVector("_Scale", new Vector4(shadowScale, tExtend, shadowScale, 1f));
        mat.SetColor("_Color", new Color(ShadowColor.r, ShadowColor.g, ShadowColor.b, ShadowColor.a * (1.0f-percentToHit)));

        
        if(!rend.enabled)
          rend.enabled = true;
      }
      else
      {
        if(rend.enabled)
          rend.enabled = false;
      }
    }
    else
    {
      if(rend.enabled)
        rend.enabled = false;
    }
  }
}
