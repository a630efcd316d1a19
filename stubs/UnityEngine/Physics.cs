// Stand-in for Unity's physics (part of the plain engine stand-in, see README.md). Plain, not a
// solver: bodies move by MovePosition or by velocity and gravity in the fixed step, forces change
// velocity, wheel colliders keep their torques and push their body; sphere, box and capsule
// colliders are checked for overlap after each fixed step and send OnTrigger/OnCollision
// Enter/Stay/Exit; overlapping bodies are pushed apart the shortest way and stop moving into each
// other. Raycast, Linecast and OverlapSphere use the same shapes. Box rotation is ignored in
// box-to-box overlaps (their world bounds are compared).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each fixed step, Simulate drives the wheels and integrates every rigidbody. It then tests
    /// each pair of enabled, non-wheel colliders that has a body and either a trigger or a dynamic
    /// body, and keeps the previous step's pairs to choose Enter, Stay or Exit. Messages go to each
    /// collider's object and to its body's object, and Support moves dynamic bodies apart before
    /// the collision message is sent.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        internal Vector3? movePosition;
        // Unity's defaults, which the project keeps.
        const float maxAngularVelocity = 7f, angularDrag = 0.05f;

        public void MovePosition(Vector3 position) => movePosition = position;

        /// <summary>The change of velocity a force gives in the given mode over one fixed step.</summary>
        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force / mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / mass;
                default: return force;
            }
        }

        /// <summary>
        /// Velocity changes at once, so a read right after AddForce already shows the change; in
        /// Unity an added force only reaches velocity in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
            => AddForce(transform.TransformDirection(new Vector3(x, y, z)), mode);

        /// <summary>Torque changes the angular velocity in radians per second; inertia is taken as mass.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode);
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
            => AddTorque(transform.TransformDirection(new Vector3(x, y, z)), mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            Vector3 offset = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = Vector3.Distance(transform.position, explosionPosition);
            // With a radius of zero, only a body whose position equals the centre passes this
            // test, whereas Unity applies the full force at any distance when the radius is zero.
            if (distance > explosionRadius) return;
            AddForce(offset.normalized * explosionForce * (1f - distance / explosionRadius), mode);
        }

        internal void Integrate(float dt)
        {
            if (movePosition.HasValue)
            {
                transform.position = movePosition.Value;
                movePosition = null;
            }
            else if (!isKinematic) transform.position += velocity * dt;
            // The FreezePosition flags are not applied, so a body still moves along frozen axes,
            // whereas Unity holds its position on those axes.
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            // A frozen rotation axis (world x, y or z) neither keeps nor gains a turn.
            for (int axis = 0; axis < 3; axis++)
                if ((constraints & (RigidbodyConstraints)((int)RigidbodyConstraints.FreezeRotationX << axis)) != 0) angularVelocity[axis] = 0f;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity * Mathf.Clamp01(1f - angularDrag * dt), maxAngularVelocity);
            if (angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
        }

        internal override void OnCloned() => movePosition = null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The point of this shape nearest to the given world point (the point itself when inside).</summary>
        internal virtual Vector3 ClosestPoint(Vector3 point) => point;

        internal virtual Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.zero);

        /// <summary>The way out of this shape at the given world point: from the nearest surface point
        /// when outside, the shortest way out when inside.</summary>
        internal virtual Vector3 Outward(Vector3 point) => (point - ClosestPoint(point)).normalized;

        /// <summary>How far the shape reaches from its centre along a world direction.</summary>
        internal virtual float Extent(Vector3 direction) => 0f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y), Mathf.Abs(transform.localScale.z));

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 middle = transform.TransformPoint(center);
            Vector3 offset = point - middle;
            return offset.magnitude <= WorldRadius ? point : middle + offset.normalized * WorldRadius;
        }

        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f);

        internal override Vector3 Outward(Vector3 point) => (point - transform.TransformPoint(center)).normalized;

        internal override float Extent(Vector3 direction) => WorldRadius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point) - center;
            Vector3 half = size * 0.5f;
            var clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return transform.TransformPoint(clamped + center);
        }

        internal override Bounds WorldBounds()
        {
            Vector3 half = size * 0.5f;
            var corners = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                corners.Add(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z)));
            Vector3 min = corners.Aggregate(Vector3.Min), max = corners.Aggregate(Vector3.Max);
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>The world vector from the box's centre to the middle of its face on the local axis.</summary>
        Vector3 HalfAxis(int axis)
        {
            Vector3 half = Vector3.zero;
            half[axis] = size[axis] * 0.5f;
            return transform.TransformPoint(center + half) - transform.TransformPoint(center);
        }

        internal override Vector3 Outward(Vector3 point)
        {
            if (ClosestPoint(point) != point) return base.Outward(point);
            Vector3 offset = point - transform.TransformPoint(center), way = Vector3.up;
            float nearest = Mathf.Infinity;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 half = HalfAxis(axis);
                float along = Vector3.Dot(offset, half.normalized);
                float left = half.magnitude - Mathf.Abs(along);
                if (left < nearest)
                {
                    nearest = left;
                    way = half.normalized * (along < 0f ? -1f : 1f);
                }
            }
            return way;
        }

        internal override float Extent(Vector3 direction)
            => Mathf.Abs(Vector3.Dot(HalfAxis(0), direction)) + Mathf.Abs(Vector3.Dot(HalfAxis(1), direction)) + Mathf.Abs(Vector3.Dot(HalfAxis(2), direction));
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        /// <summary>The world vector from the capsule's centre to the middle of its end cap.</summary>
        Vector3 HalfSegment()
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = Mathf.Max(0f, height * 0.5f - radius);
            return transform.TransformPoint(center + axis) - transform.TransformPoint(center);
        }

        /// <summary>The point of the capsule's axis segment nearest to the given point.</summary>
        Vector3 OnAxis(Vector3 point)
        {
            Vector3 half = HalfSegment(), a = transform.TransformPoint(center) - half, ab = half * 2f;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
            return a + ab * t;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            // The radius is not scaled by the transform, though the axis segment is; Unity scales
            // a capsule's radius with its transform as well.
            Vector3 middle = OnAxis(point), offset = point - middle;
            return offset.magnitude <= radius ? point : middle + offset.normalized * radius;
        }

        internal override Vector3 Outward(Vector3 point) => (point - OnAxis(point)).normalized;

        internal override float Extent(Vector3 direction) => radius + Mathf.Abs(Vector3.Dot(HalfSegment(), direction));

        internal override Bounds WorldBounds()
        {
            Vector3 extent = Vector3.one * radius * 2f;
            extent[direction] = Mathf.Max(height, radius * 2f);
            return new Bounds(transform.TransformPoint(center), transform.rotation * extent);
        }
    }

    /// <summary>Keeps its torques; motor torque pushes its body along its forward axis, brake torque
    /// holds it, and the wheel's grip takes away the body's sideways slide.</summary>
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float motorTorque;
        public float brakeTorque;
        float spin;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(spin, 0f, 0f);
        }

        internal void Drive(float dt)
        {
            Rigidbody body = attachedRigidbody;
            // The body is pushed whether or not the wheel touches anything, whereas Unity's wheel
            // applies motor, brake and grip only while it is grounded.
            if (body == null || body.isKinematic) return;
            Vector3 forward = body.transform.forward, side = body.transform.right;
            body.velocity -= side * Vector3.Dot(body.velocity, side);
            float speed = Vector3.Dot(body.velocity, forward);
            if (brakeTorque > 0f) body.velocity -= forward * speed * Mathf.Clamp01(brakeTorque / body.mass * dt);
            body.velocity += forward * (motorTorque / radius / body.mass * dt);
            spin = Mathf.Repeat(spin + speed / radius * Mathf.Rad2Deg * dt, 360f);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)); }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
        public bool Intersects(Bounds other)
            => min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> Colliders() => Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !(c is WheelCollider)).ToList();

        internal static void Simulate(float dt)
        {
            foreach (WheelCollider wheel in Engine.ActiveObjects().SelectMany(g => g.GetComponents<WheelCollider>()).Where(w => w.enabled))
                wheel.Drive(dt);
            foreach (Rigidbody body in Engine.ActiveObjects().SelectMany(g => g.GetComponents<Rigidbody>())) body.Integrate(dt);

            List<Collider> colliders = Colliders();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == null && bodyB == null || bodyA != null && bodyA == bodyB) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamic = bodyA != null && !bodyA.isKinematic || bodyB != null && !bodyB.isKinematic;
                    if (!trigger && !dynamic || !Overlap(a, b, out Vector3 point)) continue;
                    now[(a, b)] = trigger;
                    string phase = touching.TryGetValue((a, b), out bool wasTrigger) && wasTrigger == trigger ? "Stay" : "Enter";
                    Notify(a, b, trigger, phase, point);
                }
            foreach (var pair in touching.Keys.Where(k => !now.ContainsKey(k)).ToList())
                if (pair.Item1 && pair.Item2) Notify(pair.Item1, pair.Item2, touching[pair], "Exit", pair.Item1.ClosestPoint(pair.Item2.transform.position));
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase, Vector3 point)
        {
            if (trigger)
            {
                SendTo(a, "OnTrigger" + phase, b);
                SendTo(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 normal = phase == "Exit" ? Vector3.zero : Support(a, b);
            if (phase != "Exit") Support(b, a);
            SendTo(a, "OnCollision" + phase, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
            SendTo(b, "OnCollision" + phase, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
        }

        /// <summary>The contact normal from other to body. A dynamic body is pushed out of what it
        /// overlaps along the normal (by its share of the two masses when the other is dynamic too)
        /// and stops moving into it.</summary>
        static Vector3 Support(Collider body, Collider other)
        {
            Vector3 centre = body.WorldBounds().center;
            Vector3 normal = other.Outward(centre);
            Rigidbody rigidbody = body.attachedRigidbody;
            if (rigidbody == null || rigidbody.isKinematic) return normal;
            float depth = Vector3.Dot(other.WorldBounds().center - centre, normal) + other.Extent(normal) + body.Extent(normal);
            Rigidbody pusher = other.attachedRigidbody;
            float share = pusher != null && !pusher.isKinematic ? pusher.mass / (pusher.mass + rigidbody.mass) : 1f;
            // Pushed until they barely overlap, so that a resting contact stays a contact.
            if (depth > 1e-3f) rigidbody.transform.position += normal * (depth - 1e-3f) * share;
            float into = Vector3.Dot(rigidbody.velocity, normal);
            if (into < 0f) rigidbody.velocity -= normal * into;
            return normal;
        }

        static void SendTo(Collider receiver, string message, object argument)
        {
            if (!receiver) return;
            Engine.SendToObject(receiver.gameObject, message, argument);
            Rigidbody body = receiver.attachedRigidbody;
            if (body && body.gameObject != receiver.gameObject) Engine.SendToObject(body.gameObject, message, argument);
        }

        static bool Overlap(Collider a, Collider b, out Vector3 point)
        {
            point = Vector3.zero;
            if (!a.WorldBounds().Intersects(b.WorldBounds())) return false;
            if (a is BoxCollider && b is BoxCollider)
            {
                Bounds x = a.WorldBounds(), y = b.WorldBounds();
                point = (Vector3.Max(x.min, y.min) + Vector3.Min(x.max, y.max)) * 0.5f;
                return true;
            }
            // Walks the nearest points of the two shapes towards each other; they meet when they overlap.
            Vector3 onA = a.ClosestPoint(b.WorldBounds().center);
            for (int i = 0; i < 8; i++)
            {
                Vector3 onB = b.ClosestPoint(onA);
                onA = a.ClosestPoint(onB);
                if ((onA - onB).sqrMagnitude < 1e-6f)
                {
                    point = onA;
                    return true;
                }
            }
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 step = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider collider in Colliders())
            {
                // Marches along the ray by the distance to the shape until it touches; a shape the ray
                // starts inside is not hit.
                float travelled = 0f;
                for (int i = 0; i < 64 && travelled <= best; i++)
                {
                    Vector3 at = origin + step * travelled;
                    float gap = Vector3.Distance(collider.ClosestPoint(at), at);
                    if (gap < 1e-3f && i == 0) break;
                    if (gap < 1e-3f)
                    {
                        best = travelled;
                        found = true;
                        // The normal points from the centre of the collider's bounds to the hit
                        // point, not across the surface; Unity gives the surface normal, which for
                        // a box face is that face's axis.
                        Vector3 normal = (at - collider.WorldBounds().center).normalized;
                        hitInfo = new RaycastHit { point = at, distance = travelled, collider = collider, normal = normal };
                        break;
                    }
                    travelled += gap;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) => Raycast(origin, direction, out _, maxDistance);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => Colliders().Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();

        internal static void Reset() => touching.Clear();
    }
}
