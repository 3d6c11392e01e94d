// Part of the stand-in for the Unity engine: plain physics (bodies stepped by velocity, box raycasts, overlap contacts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum CollisionDetectionMode { Discrete, Continuous }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public float maxAngularVelocity { get; set; } = 7;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        Vector3 acceleration, velocityChange, angularAcceleration, angularVelocityChange;

        // The mass is 1: a force is an acceleration and an impulse a change of velocity.
        static void Add(Vector3 v, ForceMode mode, ref Vector3 perSecond, ref Vector3 once)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) perSecond += v;
            else once += v;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(force, mode, ref acceleration, ref velocityChange);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Add(torque, mode, ref angularAcceleration, ref angularVelocityChange);

        static Vector3 Mask(Vector3 v, RigidbodyConstraints c, RigidbodyConstraints fx, RigidbodyConstraints fy, RigidbodyConstraints fz) =>
            new Vector3((c & fx) != 0 ? 0 : v.x, (c & fy) != 0 ? 0 : v.y, (c & fz) != 0 ? 0 : v.z);

        internal void Step(float dt, Vector3 fromPosition, Quaternion fromRotation)
        {
            if (!isKinematic)
            {
                velocity += (acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt + velocityChange;
                angularVelocity += angularAcceleration * dt + angularVelocityChange;
                velocity = Mask(velocity, constraints, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
                angularVelocity = Mask(angularVelocity, constraints, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
                if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
                transform.position = fromPosition + velocity * dt;
                float degrees = angularVelocity.magnitude * dt * 57.29578f;
                transform.rotation = degrees > 0 ? Quaternion.AngleAxis(degrees, angularVelocity) * fromRotation : fromRotation;
            }
            acceleration = velocityChange = angularAcceleration = angularVelocityChange = Vector3.zero;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class FixedJoint : Joint { }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal abstract Vector3 LocalSize { get; }

        internal IEnumerable<Vector3> Corners()
        {
            Vector3 h = LocalSize / 2;
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                yield return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, local);
            }
        }

        internal (Vector3 min, Vector3 max) WorldBounds()
        {
            Vector3[] c = Corners().ToArray();
            return (new Vector3(c.Min(p => p.x), c.Min(p => p.y), c.Min(p => p.z)), new Vector3(c.Max(p => p.x), c.Max(p => p.y), c.Max(p => p.z)));
        }

        // The ray against the box in the collider's own frame: distance along the world ray and the world normal of the face hit.
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            Vector3 s = transform.lossyScale;
            if (s.x == 0 || s.y == 0 || s.z == 0) return false;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.position), d = inv * direction;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z);
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            Vector3 h = LocalSize / 2;
            float[] oc = { o.x, o.y, o.z }, dc = { d.x, d.y, d.z }, hc = { h.x, h.y, h.z };
            if (Math.Abs(o.x) < h.x && Math.Abs(o.y) < h.y && Math.Abs(o.z) < h.z) return false;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dc[i]) < 1e-12f)
                {
                    if (oc[i] < -hc[i] || oc[i] > hc[i]) return false;
                    continue;
                }
                float t1 = (-hc[i] - oc[i]) / dc[i], t2 = (hc[i] - oc[i]) / dc[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tEnter) { tEnter = t1; axis = i; }
                if (t2 < tExit) tExit = t2;
            }
            if (axis < 0 || tEnter < 0 || tEnter > tExit) return false;
            Vector3 n = Vector3.zero;
            float sign = dc[axis] > 0 ? -1 : 1;
            if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
            distance = tEnter;
            normal = (transform.rotation * n).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        /// <summary>
        /// The capsule is treated as a box of 2r by max(height, 2r) by 2r along Y for raycasts and
        /// bounds, so a ray can hit its square corners, whereas Unity uses the rounded shape and a
        /// direction setting. For example, with radius 0.5 and height 2 the box is 1 by 2 by 1.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// The default mask of -1 includes every layer, whereas Unity's default leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (Collider c in Engine.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (!c.Intersect(origin, dir, out float d, out Vector3 n) || d > maxDistance) continue;
                if (found && d >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
                found = true;
            }
            return found;
        }
    }
}
