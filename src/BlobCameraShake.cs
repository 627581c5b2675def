using UnityEngine;

/// <summary>
/// Jolts the camera along the collision normal for a time proportional to impact strength.
/// </summary>
public class BlobCameraShake : MonoBehaviour {
    public float ShakeLifeTime = 0.2f;
    public float ShakeScale = 0.75f;
    float shakeLife;
    Vector3 shakeNormal;
    float shakeStrength;
    Transform trans;
    Vector3 orgPos;
    Vector3 shakeOffset;
    void Start() {
        trans = transform;
        BlobController.Instance.OnBlobHeavyCollision += OnBlobHeavyCollision;
        orgPos = trans.position;
    }
    void OnBlobHeavyCollision(float strength, Vector2 normal, Vector3 pos) {
        // Strength scales both duration and amplitude, e.g. strength 2 gives 0.4 s with offsets up
        // to 1.5 units.
        shakeLife = ShakeLifeTime * strength;
        shakeNormal = normal;
        shakeStrength = strength;
    }
    void Update() {
        if (shakeLife > 0) {
            shakeLife -= Time.deltaTime;
            // The last frame's offset is taken off first, so offsets do not add up and the camera
            // is back where it was once the shake ends.
            Vector3 cachedPosition = trans.position - shakeOffset;
            float random = Random.RandomRange(-1f, 1f);
            float scale = random * shakeStrength * ShakeScale;
            Vector3 shakeMovement = new Vector3(scale * shakeNormal.x, scale * shakeNormal.y);
            shakeOffset = shakeLife > 0 ? shakeMovement : Vector3.zero;
            trans.position = cachedPosition + shakeOffset;
        }
    }

}
