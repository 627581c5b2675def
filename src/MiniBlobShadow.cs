/*
 * Places a shadow under a mini blob each frame. It casts a ray straight down from the blob and
 * sets the shadow above the hit point, scaling and fading it by the hit distance. When nothing is
 * hit within MaxDistance the renderer is turned off.
 */
using UnityEngine;


public class MiniBlobShadow : MonoBehaviour {
    Transform mbt;
    public MiniBlob MiniBlob;
    public LayerMask CollideLayers = -1;
    public float ShadowDepth = 0.2f;
    public float MaxDistance;
    public Color ShadowColor;
    Renderer rend;
    Material mat;
    Transform trans;
    float maxScale;
    float minScale;
    public float ZOffset;

    void Start() {
        rend = GetComponent<MeshRenderer>();
        mat = rend.material;
        trans = transform;
        mbt = MiniBlob.transform;
    }

    void Update() {
        // Read each frame so that the shadow follows Grow.
        maxScale = MiniBlob.Size;
        minScale = maxScale * 0.5f;


        Ray ray = new Ray(mbt.position, Vector3.down);

        float scaleDif = maxScale - minScale;

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, MaxDistance, CollideLayers.value)) {
            // For example, Size 2, MaxDistance 10 and a hit at 4 give frac 0.4, scale 1.6, alpha ×
            // 0.6 and height 2.
            float frac = hit.distance / MaxDistance;
            if (frac <= 1) {
                float height = hit.distance * 0.5f;
                
                float offset = ShadowDepth;
                // A ShadowDepth component on the hit collider overrides the default depth.
                ShadowDepth depth = hit.collider.GetComponent<ShadowDepth>();
                if (depth != null) {
                    offset = depth.Depth;
                }
                // The shadow sits half the hit distance above the hit point, minus the depth, and
                // is offset by ZOffset.
                trans.position = new Vector3(hit.point.x, hit.point.y + (height - offset), hit.point.z + ZOffset);
                float scale = maxScale - (frac * scaleDif);
                mat.SetVector("_Scale", new Vector4(scale, height, scale, 1f));
                mat.SetColor("_Color", new Color(ShadowColor.r, ShadowColor.g, ShadowColor.b, ShadowColor.a * (1 - frac)));
                if (!rend.enabled) {
                    rend.enabled = true;
                }
            } else {
                if (rend.enabled) {
                    rend.enabled = false;
                }
            }
        } else {
            if (rend.enabled) {
                rend.enabled = false;
            }
        }
    }



}
