/*
 * P/Invoke entry points into the native Box2D library and the sequential-layout definition classes
 * they take. A world is made first; bodies and joints are made in it and fixtures on bodies, and
 * each is destroyed by also passing its owner's handle. After each Step, the caller reads contact
 * events by index, from 0 up to the count, and post-solve impulses until the next Step. The
 * definition classes are marshalled by field order, so their fields must keep the native types and
 * order.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace NativeBox2D {
	/// <summary>
	/// The native Box2D library. Handles are native pointers; a call on a zero handle does nothing
	/// and reads zero.
	/// </summary>
	public static class API {
		const string lib = "NativeBox2D";

		[DllImport(lib)] public static extern IntPtr CreateWorld(Vector2 gravity);
		[DllImport(lib)] public static extern void DestroyWorld(IntPtr world);
		[DllImport(lib)] public static extern void SetGravity(IntPtr world, Vector2 gravity);
		/// <summary>
		/// The two iteration counts set how many velocity and position solver passes this step
		/// runs.
		/// </summary>
		[DllImport(lib)] public static extern void Step(IntPtr world, float timeStep, int velocityIterations, int positionIterations);
		/// <summary>
		/// Contacts that began, were solved or ended during the last Step.
		/// </summary>
		[DllImport(lib)] public static extern int GetContactEventCount(IntPtr world);
		/// <summary>
		/// index must lie in 0 to GetContactEventCount − 1 for the same Step; out fills the
		/// caller's struct.
		/// </summary>
		[DllImport(lib)] public static extern void GetContactEvent(IntPtr world, int index, out ContactEvent contact);
		/// <summary>
		/// The normal impulses of a post-solve event, valid until the next Step.
		/// </summary>
		[DllImport(lib)] public static extern IntPtr GetContactImpulse(IntPtr world, int index);

		[DllImport(lib)] public static extern IntPtr CreateBody(IntPtr world, BodyDef def);
		[DllImport(lib)] public static extern void DestroyBody(IntPtr world, IntPtr body);
		[DllImport(lib)] public static extern IntPtr AddCircleShape(IntPtr body, float radius, ShapeDef def);
		/// <summary>
		/// count tells the native side how many entries of vertices to read, so it must not exceed
		/// the array length.
		/// </summary>
		[DllImport(lib)] public static extern IntPtr AddPolygonShape(IntPtr body, Vector2[] vertices, int count, ShapeDef def);
		[DllImport(lib)] public static extern void DestroyFixture(IntPtr body, IntPtr fixture);
		/// <summary>
		/// Two fixtures collide when each one's category bits meet the other's mask, unless a
		/// shared nonzero groupIndex decides: positive always collides, negative never.
		/// </summary>
		[DllImport(lib)] public static extern void SetFilterData(IntPtr fixture, int catogoryBits, int maskBits, int groupIndex);
		[DllImport(lib)] public static extern void SetDensity(IntPtr fixture, float density);
		[DllImport(lib)] public static extern void SetFriction(IntPtr fixture, float friction);
		[DllImport(lib)] public static extern void SetRestitution(IntPtr fixture, float restitution);

		[DllImport(lib)] public static extern void GetPosition(IntPtr body, out Vector2 position);
		[DllImport(lib)] public static extern float GetAngle(IntPtr body);
		[DllImport(lib)] public static extern void SetTransform(IntPtr body, Vector2 position, float angle);
		[DllImport(lib)] public static extern void GetLinearVelocity(IntPtr body, out Vector2 velocity);
		[DllImport(lib)] public static extern void SetLinearVelocity(IntPtr body, Vector2 velocity);
		[DllImport(lib)] public static extern float GetAngularVelocity(IntPtr body);
		[DllImport(lib)] public static extern void SetAngularVelocity(IntPtr body, float velocity);
		[DllImport(lib)] public static extern float GetMass(IntPtr body);
		/// <summary>
		/// Converts a world point into the body's own frame; RevoluteJointDef.Initialize uses it
		/// for both anchors.
		/// </summary>
		[DllImport(lib)] public static extern void GetLocalPoint(IntPtr body, Vector2 worldPoint, out Vector2 localPoint);
		[DllImport(lib)] public static extern void SetAwake(IntPtr body, bool awake);
		[DllImport(lib)] public static extern void SetActive(IntPtr body, bool active);
		[DllImport(lib)] public static extern void SetGravityScale(IntPtr body, float scale);
		/// <summary>
		/// point is a world point, so an impulse off the centre of mass also spins the body.
		/// </summary>
		[DllImport(lib)] public static extern void ApplyLinearImpulse(IntPtr body, Vector2 impulse, Vector2 point);
		[DllImport(lib)] public static extern void ApplyAngularImpulse(IntPtr body, float impulse);
		[DllImport(lib)] public static extern void ApplyForceToCenter(IntPtr body, Vector2 force);

		[DllImport(lib)] public static extern IntPtr CreateDistanceJoint(IntPtr world, DistanceJointDef def);
		[DllImport(lib)] public static extern IntPtr CreateRevoluteJoint(IntPtr world, RevoluteJointDef def);
		[DllImport(lib)] public static extern IntPtr CreateMouseJoint(IntPtr world, MouseJointDef def);
		[DllImport(lib)] public static extern void DestroyJoint(IntPtr world, IntPtr joint);
		/// <summary>
		/// Takes the time step, not its inverse.
		/// </summary>
		[DllImport(lib)] public static extern void JointGetReactionForce(IntPtr joint, float timeStep, out Vector2 force);
		[DllImport(lib)] public static extern void DistanceJointSetFrequency(IntPtr joint, float frequencyHz);
		[DllImport(lib)] public static extern void DistanceJointSetDampingRatio(IntPtr joint, float dampingRatio);
		/// <summary>
		/// target is in world coordinates; the joint pulls bodyB toward it with at most the force
		/// set by MouseJointSetMaxForce.
		/// </summary>
		[DllImport(lib)] public static extern void MouseJointSetTarget(IntPtr joint, Vector2 target);
		[DllImport(lib)] public static extern void MouseJointSetMaxForce(IntPtr joint, float force);
		[DllImport(lib)] public static extern void MouseJointSetFrequency(IntPtr joint, float frequencyHz);
		[DllImport(lib)] public static extern void MouseJointSetDampingRatio(IntPtr joint, float dampingRatio);
	}

	/// <summary>
	/// The fields keep the native order; bools are 4-byte.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class BodyDef {
		public Vector2 position;
		public float angle;
		public Vector2 linearVelocity;
		public float angularVelocity;
		public float linearDamping;
		public float angularDamping;
		/// <summary>
		/// 1 means normal gravity; 0 lets the body float.
		/// </summary>
		public float gravityScale = 1;
		public bool allowSleep = true;
		public bool awake = true;
		public bool fixedRotation;
		public bool bullet;
		public bool active = true;
		public BodyType type;
		/// <summary>
		/// An int id set here comes back with each contact, so bodies can be told apart without
		/// mapping pointers.
		/// </summary>
		public int userData;

		/// <summary>
		/// All other fields keep their defaults, so a new def gives an awake, active, unrotated
		/// body at the origin.
		/// </summary>
		public BodyDef(BodyType type) {
			this.type = type;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public class ShapeDef {
		public float density;
		/// <summary>
		/// A new fixture has friction 0.2 and restitution 0, and its full mask collides with all 16
		/// category bits.
		/// </summary>
		public float friction = 0.2f;
		public float restitution;
		public bool sensor;
		public int groupIndex;
		public int catogoryBits = 1;
		public int maskBits = 0xFFFF;

		public ShapeDef(float density) {
			this.density = density;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public class DistanceJointDef {
		public IntPtr bodyA;
		public IntPtr bodyB;
		public Vector2 localAnchorA;
		public Vector2 localAnchorB;
		/// <summary>
		/// length is the rest distance between the anchors; a frequencyHz of 0 leaves the joint
		/// rigid.
		/// </summary>
		public float length = 1;
		public float frequencyHz;
		public float dampingRatio;
		public bool collideConnected;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class RevoluteJointDef {
		public IntPtr bodyA;
		public IntPtr bodyB;
		public Vector2 localAnchorA;
		public Vector2 localAnchorB;
		public float referenceAngle;
		/// <summary>
		/// The limits count from referenceAngle and apply only with enableLimit set.
		/// </summary>
		public float lowerAngle;
		public float upperAngle;
		public bool enableLimit;
		public bool collideConnected;

		/// <summary>
		/// Anchors and referenceAngle stay zero here; Initialize fills them from the bodies'
		/// present poses.
		/// </summary>
		public RevoluteJointDef(IntPtr bodyA, IntPtr bodyB) {
			this.bodyA = bodyA;
			this.bodyB = bodyB;
		}

		/// <summary>
		/// Anchors both bodies at one world point and takes their present angle difference.
		/// </summary>
		public void Initialize(IntPtr bodyA, IntPtr bodyB, Vector2 anchor) {
			this.bodyA = bodyA;
			this.bodyB = bodyB;
			API.GetLocalPoint(bodyA, anchor, out localAnchorA);
			API.GetLocalPoint(bodyB, anchor, out localAnchorB);
			// For example, bodyA at 0.5 rad and bodyB at 1.2 rad give 0.7 rad, the angle the joint
			// treats as zero.
			referenceAngle = API.GetAngle(bodyB) - API.GetAngle(bodyA);
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public class MouseJointDef {
		public IntPtr bodyA;
		public IntPtr bodyB;
		public Vector2 target;
		public float maxForce;
		/// <summary>
		/// 5 Hz with 0.7 damping gives a soft, damped pull; maxForce starts at 0 and must be raised
		/// for the joint to move anything.
		/// </summary>
		public float frequencyHz = 5;
		public float dampingRatio = 0.7f;
		public bool collideConnected;
	}

	/// <summary>
	/// One contact event of the last step: kind 0 begin, 1 post-solve, 2 end; the tags are the
	/// bodies' userData.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ContactEvent {
		public int kind;
		public IntPtr bodyA;
		public IntPtr bodyB;
		public int tagA;
		public int tagB;
		public ManifoldData manifold;
		public ManifoldPointData point0;
		public ManifoldPointData point1;
		public WorldManifoldData worldManifold;
		public float normalImpulse0, normalImpulse1;
		public float tangentImpulse0, tangentImpulse1;
		public int impulseCount;
	}
}
