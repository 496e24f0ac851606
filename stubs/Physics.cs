// Stand-in for the engine (Unity): sphere colliders, rays, rigidbodies, collisions, navigation
// agents on the ground plane y = 0, animator state time and particle hits. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter => transform.TransformPoint(center);

        // The largest of the world scale's axes sets the radius, as the engine does for a sphere.
        internal float worldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// <summary>
        /// The point itself when it lies inside, else the nearest point on the sphere.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 offset = position - worldCenter;
            return offset.magnitude <= worldRadius ? position : worldCenter + offset.normalized * worldRadius;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody : Component
    {
        internal float mass = 1;
        internal Vector3 velocity;

        /// <summary>
        /// The default force mode over one physics step of 0.02 s.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * 0.02f / mass;
        }
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<SphereCollider> Spheres() => Engine.live.OfType<SphereCollider>().Where(c => c.enabled);

        /// <summary>
        /// Solid colliders along the ray in the scene's order, not by distance; a collider that the
        /// ray starts inside is not hit.
        /// </summary>
        private static List<(SphereCollider collider, float distance)> Cast(Ray ray, float maxDistance)
        {
            var hits = new List<(SphereCollider collider, float distance)>();
            foreach (var c in Spheres().Where(c => !c.isTrigger))
            {
                Vector3 offset = ray.origin - c.worldCenter;
                float r = c.worldRadius, b = Vector3.Dot(offset, ray.direction);
                float disc = b * b - (Vector3.Dot(offset, offset) - r * r);
                if (offset.magnitude <= r || disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= maxDistance) hits.Add((c, t));
            }
            return hits;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance)
        {
            var hits = Cast(ray, maxDistance);
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++) results[i] = new RaycastHit { transform = hits[i].collider.transform, distance = hits[i].distance };
            return count;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Spheres().Where(c => Vector3.Distance(c.worldCenter, position) <= radius + c.worldRadius).ToArray<Collider>();

        internal static void Simulate(List<Component> components)
        {
            float dt = Time.deltaTime;
            foreach (var agent in components.OfType<NavMeshAgent>()) agent.Move(dt);
            foreach (var body in components.OfType<Rigidbody>())
            {
                // Gravity holds the body on its ground, so only the ground part of the velocity moves it.
                body.transform.position += new Vector3(body.velocity.x, 0, body.velocity.z) * dt;
                // A plain friction brings the body to rest.
                body.velocity = body.velocity * Math.Max(0, 1 - 8 * dt);
            }
            foreach (var animator in components.OfType<Animator>().Where(a => a.enabled)) animator.time += dt;

            // Collisions: two solid colliders, one of them on a body, that start to touch.
            var solids = Spheres().Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in solids.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                foreach (var b in solids.Where(b => b.gameObject != a.gameObject))
                {
                    if (Vector3.Distance(a.worldCenter, b.worldCenter) > a.worldRadius + b.worldRadius) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (!now.Add(pair) || touching.Contains(pair)) continue;
                    Tell(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Tell(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            touching.Clear();
            touching.UnionWith(now);

            // A playing particle system hits the first solid collider within 10 units ahead.
            foreach (var particles in components.OfType<ParticleSystem>().Where(p => p.isPlaying && !p.destroyed))
            {
                var hit = Cast(new Ray(particles.transform.position, particles.transform.forward), 10).OrderBy(h => h.distance).FirstOrDefault().collider;
                if (hit != null) Tell(hit.gameObject, "OnParticleCollision", particles.gameObject);
            }
        }

        private static void Tell(GameObject target, string message, object argument)
        {
            foreach (var c in target.components.ToList()) Engine.Send(c, message, argument);
        }
    }

    public class Animator : Behaviour
    {
        internal string state;
        internal float time;

        public void Play(string stateName)
        {
            state = stateName;
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, normalizedTime = time };
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string stateName) => name == stateName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight to its destination in x and z, facing where it goes, and stops on it.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        private Vector3 Flat => destination.HasValue
            ? new Vector3(destination.Value.x - transform.position.x, 0, destination.Value.z - transform.position.z)
            : Vector3.zero;

        public float remainingDistance => Flat.magnitude;

        internal void Move(float dt)
        {
            Vector3 way = Flat;
            if (!enabled || way.magnitude == 0) return;
            transform.rotation = Quaternion.LookRotation(way);
            Vector3 p = transform.position, d = destination.Value;
            transform.position = way.magnitude <= speed * dt ? new Vector3(d.x, p.y, d.z) : p + way.normalized * (speed * dt);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// The walkable ground is the plane y = 0: the point is put on it when it lies within
        /// maxDistance of it.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
