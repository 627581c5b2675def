// Stand-in for the native physics library that src/NativeBox2D's DllImports load: a thin C layer
// over Debian's libbox2d (Box2D 2.4.1). Handles are pointers; a zero handle does nothing. Joints
// take frequency and damping ratio as Box2D 2.3 did; they are turned into stiffness and damping
// with b2LinearStiffness and kept beside the joint.
#include <box2d/box2d.h>
#include <cstdint>
#include <vector>

struct Vec2 { float x, y; };

struct BodyDef {
	Vec2 position; float angle; Vec2 linearVelocity; float angularVelocity;
	float linearDamping, angularDamping, gravityScale;
	int32_t allowSleep, awake, fixedRotation, bullet, active, type, userData;
};
struct ShapeDef { float density, friction, restitution; int32_t sensor, groupIndex, catogoryBits, maskBits; };
struct DistanceJointDef { b2Body* bodyA; b2Body* bodyB; Vec2 localAnchorA, localAnchorB; float length, frequencyHz, dampingRatio; int32_t collideConnected; };
struct RevoluteJointDef { b2Body* bodyA; b2Body* bodyB; Vec2 localAnchorA, localAnchorB; float referenceAngle, lowerAngle, upperAngle; int32_t enableLimit, collideConnected; };
struct MouseJointDef { b2Body* bodyA; b2Body* bodyB; Vec2 target; float maxForce, frequencyHz, dampingRatio; int32_t collideConnected; };

struct ManifoldData { Vec2 localNormal, localPoint; int32_t type, pointCount; };
struct ManifoldPointData { Vec2 localPoint; float normalImpulse, tangentImpulse; };
struct WorldManifoldData { Vec2 normal, pointA, pointB; };
struct ContactEvent {
	int32_t kind; // 0 begin, 1 post-solve, 2 end
	b2Body* bodyA; b2Body* bodyB;
	int32_t tagA, tagB;
	ManifoldData manifold;
	ManifoldPointData points[2];
	WorldManifoldData worldManifold;
	float normalImpulses[2], tangentImpulses[2];
	int32_t impulseCount;
};

struct Spring { float frequencyHz, dampingRatio; };

static b2Vec2 V(Vec2 v) { return b2Vec2(v.x, v.y); }
static Vec2 W(b2Vec2 v) { return Vec2{ v.x, v.y }; }
static int Tag(b2Body* b) { return (int)b->GetUserData().pointer; }

struct World : b2ContactListener, b2DestructionListener {
	b2World world;
	std::vector<ContactEvent> events;
	explicit World(b2Vec2 g) : world(g) { world.SetContactListener(this); world.SetDestructionListener(this); }

	ContactEvent& Add(int kind, b2Contact* c) {
		ContactEvent e = {};
		e.kind = kind;
		e.bodyA = c->GetFixtureA()->GetBody();
		e.bodyB = c->GetFixtureB()->GetBody();
		e.tagA = Tag(e.bodyA);
		e.tagB = Tag(e.bodyB);
		const b2Manifold* m = c->GetManifold();
		e.manifold = ManifoldData{ W(m->localNormal), W(m->localPoint), (int32_t)m->type, m->pointCount };
		for (int i = 0; i < m->pointCount; i++)
			e.points[i] = ManifoldPointData{ W(m->points[i].localPoint), m->points[i].normalImpulse, m->points[i].tangentImpulse };
		if (m->pointCount > 0) {
			b2WorldManifold wm;
			c->GetWorldManifold(&wm);
			e.worldManifold.normal = W(wm.normal);
			e.worldManifold.pointA = W(wm.points[0]);
			if (m->pointCount > 1) e.worldManifold.pointB = W(wm.points[1]);
		}
		events.push_back(e);
		return events.back();
	}
	void BeginContact(b2Contact* c) override { Add(0, c); }
	void EndContact(b2Contact* c) override { Add(2, c); }
	void PostSolve(b2Contact* c, const b2ContactImpulse* impulse) override {
		ContactEvent& e = Add(1, c);
		e.impulseCount = impulse->count;
		for (int i = 0; i < impulse->count && i < 2; i++) {
			e.normalImpulses[i] = impulse->normalImpulses[i];
			e.tangentImpulses[i] = impulse->tangentImpulses[i];
		}
	}
	void SayGoodbye(b2Joint* j) override { delete (Spring*)j->GetUserData().pointer; j->GetUserData().pointer = 0; }
	void SayGoodbye(b2Fixture*) override {}
};

static b2Filter Filter(int cat, int mask, int group) {
	b2Filter f;
	f.categoryBits = (uint16_t)cat;
	f.maskBits = (uint16_t)mask;
	f.groupIndex = (int16_t)group;
	return f;
}
static b2FixtureDef Fixture(const ShapeDef* s, const b2Shape* shape) {
	b2FixtureDef fd;
	fd.shape = shape;
	fd.density = s->density;
	fd.friction = s->friction;
	fd.restitution = s->restitution;
	fd.isSensor = s->sensor != 0;
	fd.filter = Filter(s->catogoryBits, s->maskBits, s->groupIndex);
	return fd;
}
static Spring* SpringOf(b2Joint* j) { return (Spring*)j->GetUserData().pointer; }
static void Stiffness(b2Joint* j, float hz, float ratio) {
	Spring* s = SpringOf(j);
	if (!s) { s = new Spring(); j->GetUserData().pointer = (uintptr_t)s; }
	s->frequencyHz = hz;
	s->dampingRatio = ratio;
	float k = 0, d = 0;
	if (hz > 0) b2LinearStiffness(k, d, hz, ratio, j->GetBodyA(), j->GetBodyB());
	if (j->GetType() == e_distanceJoint) { ((b2DistanceJoint*)j)->SetStiffness(k); ((b2DistanceJoint*)j)->SetDamping(d); }
	else if (j->GetType() == e_mouseJoint) { ((b2MouseJoint*)j)->SetStiffness(k); ((b2MouseJoint*)j)->SetDamping(d); }
}

extern "C" {

World* CreateWorld(Vec2 gravity) { return new World(V(gravity)); }
void DestroyWorld(World* w) { delete w; }
void SetGravity(World* w, Vec2 g) { if (w) w->world.SetGravity(V(g)); }
void Step(World* w, float dt, int velocityIterations, int positionIterations) {
	if (!w) return;
	w->events.clear();
	w->world.Step(dt, velocityIterations, positionIterations);
}
int GetContactEventCount(World* w) { return w ? (int)w->events.size() : 0; }
void GetContactEvent(World* w, int i, ContactEvent* out) { if (w && i >= 0 && i < (int)w->events.size()) *out = w->events[i]; }
float* GetContactImpulse(World* w, int i) { return w && i >= 0 && i < (int)w->events.size() ? w->events[i].normalImpulses : nullptr; }

b2Body* CreateBody(World* w, const BodyDef* d) {
	if (!w) return nullptr;
	b2BodyDef bd;
	bd.type = (b2BodyType)d->type;
	bd.position = V(d->position);
	bd.angle = d->angle;
	bd.linearVelocity = V(d->linearVelocity);
	bd.angularVelocity = d->angularVelocity;
	bd.linearDamping = d->linearDamping;
	bd.angularDamping = d->angularDamping;
	bd.gravityScale = d->gravityScale;
	bd.allowSleep = d->allowSleep != 0;
	bd.awake = d->awake != 0;
	bd.fixedRotation = d->fixedRotation != 0;
	bd.bullet = d->bullet != 0;
	bd.enabled = d->active != 0;
	bd.userData.pointer = (uintptr_t)d->userData;
	return w->world.CreateBody(&bd);
}
void DestroyBody(World* w, b2Body* b) { if (w && b) w->world.DestroyBody(b); }

b2Fixture* AddCircleShape(b2Body* b, float radius, const ShapeDef* s) {
	if (!b) return nullptr;
	b2CircleShape c;
	c.m_radius = radius;
	b2FixtureDef fd = Fixture(s, &c);
	return b->CreateFixture(&fd);
}
b2Fixture* AddPolygonShape(b2Body* b, const Vec2* verts, int count, const ShapeDef* s) {
	if (!b || count < 3) return nullptr;
	b2Vec2 v[b2_maxPolygonVertices];
	int n = count < b2_maxPolygonVertices ? count : b2_maxPolygonVertices;
	for (int i = 0; i < n; i++) v[i] = V(verts[i]);
	b2PolygonShape p;
	p.Set(v, n);
	b2FixtureDef fd = Fixture(s, &p);
	return b->CreateFixture(&fd);
}
void DestroyFixture(b2Body* b, b2Fixture* f) { if (b && f) b->DestroyFixture(f); }
void SetFilterData(b2Fixture* f, int cat, int mask, int group) { if (f) f->SetFilterData(Filter(cat, mask, group)); }
void SetDensity(b2Fixture* f, float v) { if (f) f->SetDensity(v); }
void SetFriction(b2Fixture* f, float v) { if (f) f->SetFriction(v); }
void SetRestitution(b2Fixture* f, float v) { if (f) f->SetRestitution(v); }

void GetPosition(b2Body* b, Vec2* out) { *out = b ? W(b->GetPosition()) : Vec2{ 0, 0 }; }
float GetAngle(b2Body* b) { return b ? b->GetAngle() : 0; }
void SetTransform(b2Body* b, Vec2 p, float angle) { if (b) b->SetTransform(V(p), angle); }
void GetLinearVelocity(b2Body* b, Vec2* out) { *out = b ? W(b->GetLinearVelocity()) : Vec2{ 0, 0 }; }
void SetLinearVelocity(b2Body* b, Vec2 v) { if (b) b->SetLinearVelocity(V(v)); }
float GetAngularVelocity(b2Body* b) { return b ? b->GetAngularVelocity() : 0; }
void SetAngularVelocity(b2Body* b, float v) { if (b) b->SetAngularVelocity(v); }
float GetMass(b2Body* b) { return b ? b->GetMass() : 0; }
void GetLocalPoint(b2Body* b, Vec2 p, Vec2* out) { *out = b ? W(b->GetLocalPoint(V(p))) : Vec2{ 0, 0 }; }
void SetAwake(b2Body* b, int v) { if (b) b->SetAwake(v != 0); }
void SetActive(b2Body* b, int v) { if (b) b->SetEnabled(v != 0); }
void SetGravityScale(b2Body* b, float v) { if (b) b->SetGravityScale(v); }
void ApplyLinearImpulse(b2Body* b, Vec2 impulse, Vec2 point) { if (b) b->ApplyLinearImpulse(V(impulse), V(point), true); }
void ApplyAngularImpulse(b2Body* b, float impulse) { if (b) b->ApplyAngularImpulse(impulse, true); }
void ApplyForceToCenter(b2Body* b, Vec2 f) { if (b) b->ApplyForceToCenter(V(f), true); }

b2Joint* CreateDistanceJoint(World* w, const DistanceJointDef* d) {
	if (!w || !d->bodyA || !d->bodyB) return nullptr;
	b2DistanceJointDef jd;
	jd.bodyA = d->bodyA; jd.bodyB = d->bodyB;
	jd.localAnchorA = V(d->localAnchorA); jd.localAnchorB = V(d->localAnchorB);
	jd.length = d->length;
	// A frequency of 0 is a rigid rod, as in Box2D 2.3.
	jd.minLength = d->frequencyHz > 0 ? 0 : d->length;
	jd.maxLength = d->frequencyHz > 0 ? FLT_MAX : d->length;
	jd.collideConnected = d->collideConnected != 0;
	b2Joint* j = w->world.CreateJoint(&jd);
	Stiffness(j, d->frequencyHz, d->dampingRatio);
	return j;
}
b2Joint* CreateRevoluteJoint(World* w, const RevoluteJointDef* d) {
	if (!w || !d->bodyA || !d->bodyB) return nullptr;
	b2RevoluteJointDef jd;
	jd.bodyA = d->bodyA; jd.bodyB = d->bodyB;
	jd.localAnchorA = V(d->localAnchorA); jd.localAnchorB = V(d->localAnchorB);
	jd.referenceAngle = d->referenceAngle;
	jd.lowerAngle = d->lowerAngle;
	jd.upperAngle = d->upperAngle;
	jd.enableLimit = d->enableLimit != 0;
	jd.collideConnected = d->collideConnected != 0;
	return w->world.CreateJoint(&jd);
}
b2Joint* CreateMouseJoint(World* w, const MouseJointDef* d) {
	if (!w || !d->bodyA || !d->bodyB) return nullptr;
	b2MouseJointDef jd;
	jd.bodyA = d->bodyA; jd.bodyB = d->bodyB;
	jd.target = V(d->target);
	jd.maxForce = d->maxForce;
	jd.collideConnected = d->collideConnected != 0;
	b2Joint* j = w->world.CreateJoint(&jd);
	Stiffness(j, d->frequencyHz, d->dampingRatio);
	return j;
}
void DestroyJoint(World* w, b2Joint* j) {
	if (!w || !j) return;
	delete SpringOf(j);
	j->GetUserData().pointer = 0;
	w->world.DestroyJoint(j);
}
void JointGetReactionForce(b2Joint* j, float dt, Vec2* out) { *out = j && dt > 0 ? W(j->GetReactionForce(1 / dt)) : Vec2{ 0, 0 }; }
void DistanceJointSetFrequency(b2Joint* j, float hz) { if (j) Stiffness(j, hz, SpringOf(j) ? SpringOf(j)->dampingRatio : 0); }
void DistanceJointSetDampingRatio(b2Joint* j, float r) { if (j) Stiffness(j, SpringOf(j) ? SpringOf(j)->frequencyHz : 0, r); }
void MouseJointSetTarget(b2Joint* j, Vec2 t) { if (j) ((b2MouseJoint*)j)->SetTarget(V(t)); }
void MouseJointSetMaxForce(b2Joint* j, float f) { if (j) ((b2MouseJoint*)j)->SetMaxForce(f); }
void MouseJointSetFrequency(b2Joint* j, float hz) { DistanceJointSetFrequency(j, hz); }
void MouseJointSetDampingRatio(b2Joint* j, float r) { DistanceJointSetDampingRatio(j, r); }

}
