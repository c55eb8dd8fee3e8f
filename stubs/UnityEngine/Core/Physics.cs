// Stand-in for the Unity engine's physics, kept plain: rigidbodies keep forces and velocity and
// move, trigger colliders report entering and leaving overlaps each fixed step, raycasts find
// nothing; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Always returns false and leaves hit at its default value, whatever colliders lie on the
        /// ray. Unity's Physics.Raycast tests the ray against the scene's colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default(RaycastHit);
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) { return false; }

        internal static void ResetStandIn() { touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(dt);
            var cols = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Only pairs that involve a trigger are tracked. Solid colliders therefore
                    // never block or push each other and never get OnCollision messages, and
                    // OnTriggerStay is never sent. Unity sends all of these.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.Overlaps(b)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var p in touching.ToArray())
                if (!now.Contains(p))
                {
                    touching.Remove(p);
                    if (p.Item1 && p.Item2) Send("OnTriggerExit", p.Item1, p.Item2);
                }
            foreach (var p in now)
                if (touching.Add(p)) Send("OnTriggerEnter", p.Item1, p.Item2);
        }
        static void Send(string msg, Collider a, Collider b)
        {
            a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
            if (b) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Torque is divided by mass, and VelocityChange still divides by it. Unity uses the
            // inertia tensor for torque and ignores mass for VelocityChange.
            angularVelocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? t / mass * Time.fixedDeltaTime : t / mass;
        }
        public void AddExplosionForce(float force, Vector3 at, float radius)
        {
            var d = position - at;
            if (d.magnitude > radius) return;
            AddForce((d.sqrMagnitude > 0 ? d.normalized : Vector3.up) * force * (1 - d.magnitude / radius));
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            var cf = GetComponent<ConstantForce>();
            if (cf != null && cf.enabled)
            {
                AddForce(cf.force + transform.TransformDirection(cf.relativeForce));
                // relativeTorque is ignored here. Unity's ConstantForce applies it in local space.
                AddTorque(cf.torque);
            }
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Mathf.Clamp01(1 - drag * dt);
            transform.position += velocity * dt;
            // angularDrag is never applied, so spin never slows. Unity damps angular velocity by
            // it.
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.Euler(angularVelocity * dt * Mathf.Rad2Deg) * transform.rotation;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force, relativeForce, torque, relativeTorque;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class HingeJoint : Component
    {
        public JointSpring spring;
        public bool useSpring, useMotor, useLimits;
        public Vector3 axis = Vector3.right, anchor;
        /// <summary>
        /// Reads the local x Euler angle whatever axis is set, and the spring, motor and limit
        /// settings move nothing. Unity measures the angle about the joint axis and drives it.
        /// </summary>
        public float angle { get { return transform.localEulerAngles.x; } }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// Every shape is tested as an axis-aligned box, and MeshCollider stays a unit box. Unity
        /// tests the real shape.
        /// </summary>
        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var h = Vector3.Scale(HalfSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), h * 2);
            }
        }
        internal bool Overlaps(Collider o)
        {
            Bounds a = bounds, b = o.bounds;
            return Mathf.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x
                && Mathf.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y
                && Mathf.Abs(a.center.z - b.center.z) <= a.extents.z + b.extents.z;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize { get { return Vector3.one * radius; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 HalfSize
        {
            get { var h = Vector3.one * radius; h[direction] = Mathf.Max(radius, height / 2); return h; }
        }
    }
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    /// <summary>What a collision tells each side: the other collider, its object and the contact.</summary>
    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public ContactPoint[] contacts { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        public Collision(Collider other, Collider self, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            collider = other;
            contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } };
            this.relativeVelocity = relativeVelocity;
        }
    }
}
