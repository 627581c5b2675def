/*
 * Drives one small blob that the player drags to merge with others. Start adds a random face and
 * an optional shadow, and Setup places the blob, colours it and gives it a launch velocity. Each
 * frame the blob is either pulled toward a larger dragged blob (TargetBlob), or it counts down a
 * random 1–3 s timer to hop and speak. Both meshScale and jumpScale feed the material's _Scale.
 * Merge strips the physics parts and slides the blob into its partner before destroying it, while
 * Grow and FinalGrow run scale animations on the survivor.
 */
using UnityEngine;
using System.Collections;

public class MiniBlob : MonoBehaviour {
    public bool IsDraged = false;
    public MiniBlob TargetBlob = null;
    Transform trans;
    B2DBody body;
    /// <summary>
    /// Guards Start so that Setup can run it early; when Unity calls Start later, the guard makes
    /// that call do nothing.
    /// </summary>
    bool started = false;
    BlobDescription bd;
    public float Size = 1;
    float meshScale = 1;
    /// <summary>
    /// Set to 1.2 on each hop and eased back toward 1 every frame, giving a brief vertical stretch.
    /// </summary>
    float jumpScale = 1;

    Material mat;
    public GameObject[] FacePrefabs;
    float jumpTime;
    bool StopRot;
    bool UseJump;
    MiniBlobFace blobFace;
    BlobVoice blobVoice;
    bool isGrowingToFinalSize = false;
    public GameObject ShadowPrefab;
    MiniBlobShadow shadow;
    public Material BlobGasFaceMaterial;

    void Start() {
        if (!started) {
            body = GetComponent<B2DBody>();
            trans = transform;
            GetComponent<ToyDrag>().OnToyDrag += OnToyDrag;
            GetComponent<ToyDrag>().OnToyStopDrag += OnToyStopDrag;
            started = true;
            mat = renderer.material;
            int randomFaceIndex = Random.Range(0, FacePrefabs.Length);
            Transform faceTrans = ((GameObject)Instantiate(FacePrefabs[randomFaceIndex])).transform;
            blobFace = faceTrans.GetComponent<MiniBlobFace>();
            // The face prefab's own position is treated as an offset from the blob before the face
            // is parented to it.
            faceTrans.position += trans.position;
            faceTrans.parent = trans;

            ResetJump();

            blobVoice = BlobVoice.Instance;

            if (ShadowPrefab != null) {
                shadow = (Instantiate(ShadowPrefab) as GameObject).GetComponent<MiniBlobShadow>();
                shadow.MiniBlob = this;
            }
        }
    }

    void ResetJump() {
        jumpTime = Random.Range(1f, 3f);
    }

    void OnDestroy() {
        if (shadow != null) {
            DestroyImmediate(shadow.gameObject);
        }
        shadow = null;
        // If the camera is following this blob, its target is cleared so that it does not keep a
        // transform that is being destroyed.
        if (LabCamera.Instance != null && LabCamera.Instance.GetTarget() == trans) {
            LabCamera.Instance.SetTarget(null);
        }
    }

    void OnToyStopDrag() {
        IsDraged = false;
    }

    void OnToyDrag() {
        LabCamera.Instance.SetTarget(transform);
        IsDraged = true;
        TargetBlob = null;
    }

    void Update() {
        // The pull toward a target lasts only while that blob is being dragged and is no more than
        // 5 units away.
        if (TargetBlob != null) {
            if (!TargetBlob.IsDraged) {
                TargetBlob = null;
            }else {
                float distToTarget = (trans.position - TargetBlob.transform.position).magnitude;
                if (distToTarget > 5) {
                    TargetBlob = null;
                    // Returning here skips the stretch easing and the rotation correction for this
                    // frame.
                    return;
                }else {
                    Vector2 v;
                    NativeBox2D.API.GetLinearVelocity(body.body, out v);
                    // Adds 0.5 of velocity per frame along the direction from this blob toward the
                    // target.
                    v += Vec2.New((trans.position - TargetBlob.transform.position).normalized) * -0.5f;
                    NativeBox2D.API.SetLinearVelocity(body.body, v);
                }
            }
        }else if (!IsDraged && !isGrowingToFinalSize) {
            // Hops only when the blob is not dragged, not being pulled and not in its final
            // growth.
            jumpTime -= Time.deltaTime;
            if (jumpTime < 0) {
                // Gas blobs skip the impulse but still reset the timer, stretch and speak.
                if (UseJump) {
                    Vector2 pos;
                    NativeBox2D.API.GetPosition(body.body, out pos);
                    float mass = NativeBox2D.API.GetMass(body.body);
                    // Because the impulse is mass times a random 2–6, the upward speed gained is
                    // 2–6 whatever the mass.
                    NativeBox2D.API.ApplyLinearImpulse(body.body, new Vector2(0, mass * Random.Range(2f, 6f)), pos);
                }
                ResetJump();
                jumpScale = 1.2f;
                float distToCamera = Vector3.Distance(trans.position, LabCamera.Instance.transform.position);
                blobVoice.SayMiniName(distToCamera, Size);
            }
        }

        // Closes 5% of the gap to 1 each frame: 1.2 becomes 1.19, and after about 14 frames the
        // stretch has halved to about 1.1.
        jumpScale += (1 - jumpScale) * 0.05f;
        mat.SetVector("_Scale", new Vector4(meshScale, meshScale * jumpScale, meshScale, 1));

        if (StopRot) {
            float rotation = NativeBox2D.API.GetAngle(body.body);
            float angularVelocity = NativeBox2D.API.GetAngularVelocity(body.body);
            // Acts like a spring on BLOB shapes, taking 0.2 × angle off the angular velocity each
            // frame so they turn back upright.
            angularVelocity += -rotation * 0.2f;
            NativeBox2D.API.SetAngularVelocity(body.body, angularVelocity);
        }
    }


    /// <summary>
    /// Runs Start and body.Start by hand when needed, so that trans, mat and the physics body exist
    /// before they are used here on a freshly created instance.
    /// </summary>
    public void Setup(BlobDescription bd, float baseSize, Vector3 position, Vector3 velocity) {
        this.bd = bd;
        Size = baseSize;
        StopRot = bd.ShapeType == BlobShapeType.BLOB;
        UseJump = bd.ShapeType != BlobShapeType.GAS;
        if (!started) {
            Start();
        }
        trans.localScale = new Vector3(Size, Size, Size);
        transform.position = position;
        if (!body.Started) {
            body.Start();
        }
        body.enabled = true;
        NativeBox2D.API.SetLinearVelocity(body.body, velocity);

        mat.color = bd.ShapeType == BlobShapeType.GAS ? bd.GasColor : bd.BlobColor;

        if (BlobGasFaceMaterial != null) {
            if (bd.ShapeType == BlobShapeType.GAS) {
                foreach (Renderer r in blobFace.GetComponentsInChildren<Renderer>()) {
                    r.material = BlobGasFaceMaterial;
                }
            }
        } 

    }

    /// <summary>
    /// Removing the shape, drag and body components stops collisions and dragging while the merge
    /// animation plays.
    /// </summary>
    public void Merge(MiniBlob mergeWith) {
        Destroy(GetComponent<B2DShape>());
        Destroy(GetComponent<ToyDrag>());
        Destroy(GetComponent<B2DBody>());

        blobFace.RemoveEyes();
        StartCoroutine(Merging(mergeWith));
        AudioManager.Play("elementSticks", Random.Range(0.9f, 1.1f), 1f);
    }
    IEnumerator Merging(MiniBlob mergeWith) {
        Transform otherTrans = mergeWith.trans;
        float t = 0;
        float d = 0.5f;

        Vector3 startPos = trans.position;
        float startScale = meshScale;
        // The slide ends early if the partner is destroyed, and Remove still runs in that case.
        while (t < d && mergeWith != null) {
            if (trans == null) {
                break;
            }
            t += Time.deltaTime;
            float frac = t / d;
            // The target is the partner's position pushed 0.1 further along z, and meshScale
            // shrinks to 90% of the partner's.
            trans.position = Vector3.Lerp(startPos, otherTrans.position + Vector3.forward * 0.1f, frac);
            meshScale = Mathf.Lerp(startScale, mergeWith.meshScale * 0.9f, frac);
            yield return new WaitForEndOfFrame();
        }
        Remove();
    }

    void Remove() {
        if (gameObject) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The blob grows by 15% of the absorbed size: Size 2 absorbing a blob of size 2 becomes 2.3.
    /// The face's local scale drops by 5%, so as a child its world size rises only by 1.15 × 0.95 ≈
    /// 1.09.
    /// </summary>
    public void Grow(float size) {
        Size += size * 0.15f;
        trans.localScale = new Vector3(Size, Size, Size);
        blobFace.transform.localScale *= 0.95f;
        // The shape and the drag joint are updated after the localScale change.
        GetComponent<B2DShape>().Recrate();
        GetComponent<ToyDrag>().UpdateJoint();
        StartCoroutine(BounceAnimation());
    }
    IEnumerator BounceAnimation() {
        float t = 0;
        float d = 1.4f;
        while (t < d) {
            t += Time.deltaTime;
            // Wobbles ±0.2 around 1, and the swing falls linearly to zero over 1.4 s. For example,
            // at t = 0.05 this gives 1 − 0.964 × sin(1.5) × 0.2 ≈ 0.81.
            float frac = 1 - (1 - t / d) * Mathf.Sin(t * 30) * 0.2f;
            meshScale = frac;
            yield return new WaitForEndOfFrame();
        }
        meshScale = 1;
    }

    public void FinalGrow() {
        blobFace.StartFinalBlink();
        isGrowingToFinalSize = true;
        // Stops any running bounce or merge, and since isGrowingToFinalSize is never cleared,
        // hopping stops for good.
        StopAllCoroutines();
        StartCoroutine(FinalGrowAnimation());
    }

    IEnumerator FinalGrowAnimation() {
        float t = 0;
        float d = 3.4f;
        while (t < d) {
            t += Time.deltaTime;
            float i = 1 - Mathf.Sin(t * 60) * 0.03f;
            // Shrinks by 0.2 per second with a small jitter, reaching about 0.32 at 3.4 s before
            // snapping back to 1. In the controller's flow the object is destroyed 1.2 s after
            // FinalGrow, before this ends.
            meshScale = i - t * 0.2f;
            yield return new WaitForEndOfFrame();
            // The angle taken modulo π keeps its sign, so the spin turns the body toward the
            // nearest multiple of π.
            float rot = NativeBox2D.API.GetAngle(body.body) % Mathf.PI;
            NativeBox2D.API.SetAngularVelocity(body.body, -rot * 10);
        }
        meshScale = 1;
        AudioManager.Play("elementEvolvesPop", false);
    }





}
