/*
 * Mirrors a Unity GameObject as a native Box2D body. Start builds a BodyDef from the inspector
 * fields and the transform, then creates the body in B2DWorld.Instance.World. FixedUpdate copies
 * the body's position and angle back onto the transform on each physics step, and OnDestroy frees
 * the native body. Awake must run before Start and FixedUpdate because it caches the transform and
 * the conversion factor that both use.
 */
using UnityEngine;
using System;
using NativeBox2D;

[AddComponentMenu("NativeBox2D/Body")]
public class B2DBody : MonoBehaviour
{
    protected static readonly Color GIZMOS_COLOR = new Color(0.8627451f, 0.19215687f, 0.19607843f);

    public BodyType type;
    public bool AllowSleep = true;
    public bool awake = true;
    public Vector2 LinearVelocity;
    public float AngularVelocity = 0.0f;
    public float LinearDamping = 0f;
    public float AngularDamping = 0f;
    public float GravityScale = 1;
    public bool FixedRotation = false;
    public bool Bullet = false;
    public int UserData = 0;

    public bool ZeroZ = false;
    public bool ApplyRotation = true;

    // If true the object's rotation will be copied to the physic world
    // If false the object's rotation will bet set to 0
    public bool CopyRotation = true;
    // If true the object's will rotate in the opposite direction
    public bool InvertRotation = false;

    [HideInInspector]
    public IntPtr body = IntPtr.Zero;

    private bool started = false;
    private Transform trans;

    private float rotationFactor;

    private float orgZRot;

    public bool Started { get { return started; } }


    void Awake()
    {
        trans = transform;

        // Converts radians to degrees, negated when InvertRotation is set; for example, 0.5 rad
        // becomes 28.65° or -28.65°.
        rotationFactor = InvertRotation ? -Mathf.Rad2Deg : Mathf.Rad2Deg;
    }

    public void Start()
    {
        // The started flag lets Start be called by other code before Unity calls it, without
        // creating a second body.
        if (!started)
        {
            started = true;

            BodyDef def = new BodyDef(type);
            def.position = trans.position;
            // The body takes the transform's z angle only when CopyRotation is set; otherwise it
            // starts at 0, and orgZRot keeps the z angle so FixedUpdate adds it back as an offset.
            if (CopyRotation)
                def.angle = trans.localEulerAngles.z / rotationFactor;  //rotations in radians, negated when inverted!
            else
                orgZRot = trans.eulerAngles.z;
            def.linearVelocity = LinearVelocity;
            def.angularVelocity = AngularVelocity;
            def.linearDamping = LinearDamping;
            def.angularDamping = AngularDamping;
            def.allowSleep = AllowSleep;
            def.awake = awake;
            def.fixedRotation = FixedRotation;
            def.bullet = Bullet;
            def.active = true;
            def.userData = UserData;
            def.gravityScale = GravityScale;
            body = API.CreateBody(B2DWorld.Instance.World, def);
        }
    }

    void OnDestroy()
    {
        // Destroys the body only while both handles are non-zero, then clears the handle so a
        // repeat call does nothing.
        if (body != IntPtr.Zero && B2DWorld.Instance.World != IntPtr.Zero)
        {
            API.DestroyBody(B2DWorld.Instance.World, body);
            body = IntPtr.Zero;
        }
    }

    void FixedUpdate()
    {
        Vector2 pos;
        API.GetPosition(body, out pos);
        float angle = API.GetAngle(body);

        // Assigning a Vector2 sets z to 0, while the other branch keeps the transform's current z.
        if (ZeroZ)
            trans.position = pos;
        else
            trans.position = Vec3.New(pos, trans.position.z);

        // Only z is driven; for example, orgZRot 90 and angle 0.5 rad give 118.65°, and x and y
        // are kept.
        if (ApplyRotation)
            trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, orgZRot + angle * rotationFactor);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = GIZMOS_COLOR;
        Gizmos.DrawWireSphere(transform.position, 0.1f);
    }

    internal void SetBodyActive(bool active)
    {
        // Does nothing before Start has created the body or after OnDestroy has cleared it.
        if (body != IntPtr.Zero)
        {
            API.SetActive(body, active);
        }
    }
}
