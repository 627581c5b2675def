/*
 * Defines the shared shape of a 2D blob behaviour: public tuning fields for friction, restitution,
 * density, blob strength and damping, the current and previous velocity, a center and an angle,
 * plus virtual drag, push and force hooks that do nothing or return zero unless a subclass
 * overrides them.
 */
using UnityEngine;

public abstract class AB2DBlob : MonoBehaviour {
    public Vector2 Velocity;
    public Vector2 LastFrameVelocity;
    [HideInInspector]
    public Vector2 MouseTarget;
    public float Friction = 0.1f;
    public float Restitution = 0;
    public float MaxDensity = 0.2f;
    public float BlobStrength = 1.5f;
    public float BlobDamping = 1.0f;
    public bool BuildMode;

    public Vector2 Center;
    public float Angle;

    public virtual Vector3 DestroyBlob() {
        return Vector3.zero;
    }
    public virtual void StartDrag(Vector2 pos) {
    }
    public virtual void StopDrag() {}
    public virtual void PushBlob(Vector2 normal, Vector2 velocity, Vector2 point) { }
    public virtual void ApplyForce(Vector2 force) { }
    public virtual void AddForce(Vector2 force) { }
    public virtual Vector2 GetForce() {
        return Vector2.zero;
    }
    public virtual float GetMass() {
        return 0f;
    }
}
