// Stand-in for the Unity engine's plain physics (no gravity, no contacts between solid bodies, trigger
// messages, queries), its camera and its nav mesh, whose ground is the plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb) return rb; }
                return null;
            }
        }

        internal abstract Vector3 Closest(Vector3 p);
        internal abstract bool Hit(Ray ray, out float distance, out Vector3 normal);
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 p)
        {
            // The radius is used as set, with no scaling by the transform; Unity scales it by the
            // largest absolute component of the object's lossy scale.
            Vector3 c = transform.position, d = p - c;
            return d.magnitude <= radius ? p : c + d.normalized * radius;
        }

        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 oc = ray.origin - transform.position;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - radius * radius);
            distance = disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            normal = (ray.GetPoint(distance) - transform.position).normalized;
            return distance >= 0;
        }
    }

    // Axis-aligned: the box keeps its size whatever its rotation.
    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Closest(Vector3 p)
        {
            // The size is not multiplied by the transform's scale here, unlike Unity.
            Vector3 c = transform.position, h = size / 2;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.position, h = size / 2;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z }, e = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > e[i]) { near = far = -1; break; } continue; }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            var n = new float[3];
            n[axis] = d[axis] > 0 ? -1 : 1;
            normal = new Vector3(n[0], n[1], n[2]);
            return near >= 0 && near <= far;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once using Time.deltaTime; Unity gathers forces and applies them
            // at the next physics step over the fixed time step.
            float dt = Time.deltaTime;
            velocity += mode == ForceMode.Force ? force * dt / mass : mode == ForceMode.Acceleration ? force * dt
                : mode == ForceMode.Impulse ? force / mass : force;
        }

        // A force away from the point that falls linearly to zero at the radius.
        public void AddExplosionForce(float force, Vector3 point, float radius)
        {
            Vector3 away = transform.position - point;
            if (away.magnitude < radius) AddForce(away.normalized * force * (1 - away.magnitude / radius), ForceMode.Force);
        }

        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active(int mask)
        {
            return Engine.components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy && (mask & 1 << c.gameObject.layer) != 0).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Active(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Active(layerMask))
                if (c.Closest(ray.origin) != ray.origin && c.Hit(ray, out float d, out Vector3 n) && d <= maxDistance && d < hit.distance)
                    hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        internal static void Step(float dt)
        {
            foreach (var agent in Engine.components.OfType<NavMeshAgent>().ToList()) if (agent.gameObject.activeInHierarchy) agent.Move(dt);
            foreach (var rb in Engine.components.OfType<Rigidbody>().ToList()) if (rb.gameObject.activeInHierarchy) rb.transform.position += rb.velocity * dt;

            var all = Active(-1);
            var solids = all.Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Only pairs of a trigger and a solid are tested, and no OnTriggerStay is sent; Unity
            // also reports two triggers that meet and sends OnTriggerStay on each physics step.
            foreach (var trigger in all.Where(c => c.isTrigger))
                foreach (var solid in solids)
                {
                    Rigidbody a = trigger.attachedRigidbody, b = solid.attachedRigidbody;
                    if ((a || b) && a != b && Touch(trigger, solid))
                        now.Add((trigger, solid));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Touch(Collider a, Collider b)
        {
            if (b is SphereCollider) { var t = a; a = b; b = t; }
            if (a is SphereCollider s) return (b.Closest(s.transform.position) - s.transform.position).magnitude <= s.radius;
            BoxCollider x = (BoxCollider)a, y = (BoxCollider)b;
            Vector3 d = x.transform.position - y.transform.position, h = (x.size + y.size) / 2;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }

        // To both colliders' objects and to the objects that hold their rigidbodies.
        static void Tell((Collider trigger, Collider solid) pair, string message)
        {
            var targets = new List<(GameObject, Collider)> { (pair.trigger.gameObject, pair.solid), (pair.solid.gameObject, pair.trigger) };
            if (pair.trigger.attachedRigidbody) targets.Add((pair.trigger.attachedRigidbody.gameObject, pair.solid));
            if (pair.solid.attachedRigidbody) targets.Add((pair.solid.attachedRigidbody.gameObject, pair.trigger));
            foreach (var (go, other) in targets.Distinct().ToList())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                    if (b && b.gameObject.activeInHierarchy && pair.trigger.gameObject.activeInHierarchy && pair.solid.gameObject.activeInHierarchy)
                        Engine.Send(b, message, other);
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        // Perspective, on a 1920 x 1080 screen with pixels from the bottom left.
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((screen.x / 1920 * 2 - 1) * tan * 1920 / 1080, (screen.y / 1080 * 2 - 1) * tan, 1);
            // The ray starts at the camera's position here; Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        /// <summary>
        /// This always accepts the target and later moves straight toward it; Unity plans a path on
        /// the nav mesh and returns false when the agent is not on it.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        // Over the ground at speed, facing the way it goes.
        internal void Move(float dt)
        {
            if (destination == null) return;
            Vector3 to = destination.Value - transform.position;
            to.y = 0;
            if (to.magnitude <= speed * dt) { transform.position += to; destination = null; return; }
            transform.position += to.normalized * speed * dt;
            transform.rotation = Quaternion.LookRotation(to);
        }
    }

    public struct NavMeshHit { public Vector3 position; }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
