/*
 * Casts a ray from the blob straight down, or up when InvertY is set, and places a shadow quad at
 * the hit, shrinking and fading it with distance. The renderer is hidden when nothing is hit
 * within MaxDistance.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour {

	Transform bct;
	BlobController bc;
	public float MaxDistance;
	public float ShadowDepth = 0.2f;
	public Color ShadowColor;
	public LayerMask CollideLayers = -1;
	Renderer rend;
	Material mat;
	Transform trans;

	float maxScale;
	float minScale;

	public float ZOffset;

	//Invert also NORMAL DIRECTION
	public bool InvertY = false;
	// Use this for initialization

	void Start () {
		rend = GetComponent<MeshRenderer>();
		mat = rend.material;
		trans = transform;
		bc = SingleBehaviour<BlobController>.Instance;
		bct = bc.transform;
	}
	
	// Update is called once per frame
	void Update () {

		maxScale = bc.ShadowWidth;
		minScale = maxScale * 0.5f;

		Ray ray = new Ray(bct.position, InvertY?Vector3.up: Vector3.down);

		float scaleDif = maxScale - minScale;

		RaycastHit h;
		 
		if(Physics.Raycast(ray, out h, MaxDistance, CollideLayers.value))
		{
			// For example, MaxDistance 10 and a hit at 4 give a progress of 0.4, a width of 0.8
			// times ShadowWidth and an alpha of 0.6 times ShadowColor's alpha.
			float progress = h.distance / MaxDistance;

			if(progress<=1f)
			{

				float center = h.distance * 0.5f;
				float shadow = ShadowDepth;
				
				ShadowDepth sd = h.collider.GetComponent<ShadowDepth>();
				// A ShadowDepth component on the hit collider overrides the default depth.
				if(sd != null)
				{
					shadow = sd.Depth;
				}

				// The quad sits half the hit distance, minus the depth, away from the hit point
				// toward the blob.
				trans.position = new Vector3(h.point.x, h.point.y + (InvertY ? -(center - shadow): center - shadow), h.point.z + ZOffset);

				float scaleX = maxScale - progress * scaleDif;

				mat.SetVector("_Scale", new Vector4(scaleX,center,scaleX,1));


				mat.SetColor("_Color", new Color( ShadowColor.r, ShadowColor.g, ShadowColor.b , ShadowColor.a * (1-progress)));

				if(!rend.enabled)
					rend.enabled = true;
			}else{
				if(rend.enabled)
					rend.enabled = false;
			}
				
		}else{
			if(rend.enabled)
				rend.enabled = false;
		}
	}
}
