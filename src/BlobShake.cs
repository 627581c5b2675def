/*
 * Bounces this object's height when the blob controller reports a heavy collision. Shake turns the
 * impact strength, the normal's vertical part and the distance to the impact into a start height
 * and a lifetime. Update then eases the y position from that height back to the resting height
 * recorded in Start, leaving x and z as they are.
 */
using UnityEngine;

public class BlobShake : MonoBehaviour {
    public float ShakeLifeTime = 0.2f;
    public float ShakeScale = 0.75f;
    float shakeLife;
    Transform trans;
    float orgY;
    float startY;
    float duration;

    void Start() {
        trans = transform;
        BlobController.Instance.OnBlobHeavyCollision += OnBlobHeavyCollision;
        orgY = trans.position.y;
    }
    void OnBlobHeavyCollision(float strength, Vector2 normal, Vector3 pos) {
        Shake(strength, normal, pos);
    }
    void Shake(float strength, Vector2 normal, Vector3 pos) {
        float influencePlusRange = 35;
        float xScale;
        float distanceScale;
        float yOffset;
        Vector3 offset = pos - trans.position;
        // Influence falls linearly to zero at 35 units from the impact and turns negative beyond,
        // where no shake starts.
        xScale = (influencePlusRange - offset.magnitude) / influencePlusRange;
        distanceScale = Random.Range(0.8f, 1.2f) * xScale;
        yOffset = orgY + (strength * ShakeScale * (distanceScale) * Mathf.Abs(normal.y));
        // startY serves as a busy flag: a shake starts only while it is zero, so impacts during a
        // running shake are ignored, and far impacts with a non-positive distanceScale never start
        // one.
        if (startY == 0 && distanceScale > 0) {
            shakeLife = ShakeLifeTime * strength * distanceScale;
            duration = shakeLife;
            startY = yOffset;
        }
    }
    void Update() {
        if (shakeLife > 0) {
            shakeLife -= Time.deltaTime;
            Vector3 pos = trans.position;
            if (shakeLife < 0) {
                shakeLife = 0;
                trans.position = new Vector3(pos.x, orgY, pos.z);
                startY = 0;
            }

            // The arguments are elapsed time, the start height, the change needed to get back to
            // orgY, and the total duration.
            trans.position = new Vector3(pos.x, Ease.BounceEaseOut(duration - shakeLife, startY, orgY - startY, duration), pos.z);
        }

    }
    public void GenericShake() {
        // The impact point is the object itself, so xScale is 1; with a distanceScale of 1.0 this
        // starts 0.15 above orgY and lasts 0.04 s.
        Shake(0.2f, Vector2.up, trans.position);
    }
}
