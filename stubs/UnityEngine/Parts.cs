// UnityEngine stand-in: physics (box colliders, rigidbodies on a ground plane, no collision response) and the
// components that hold flags and values (animation, audio, renderers, particles, GUIText). Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box is axis-aligned and centred on the position with the size as given, while
        /// Unity's bounds also take in the object's rotation and scale.
        /// </summary>
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Vector3 lo = transform.position - size / 2, hi = transform.position + size / 2;
            return new Vector3(Math.Clamp(p.x, lo.x, hi.x), Math.Clamp(p.y, lo.y, hi.y), Math.Clamp(p.z, lo.z, hi.z));
        }

        // Where along a → b (0..1) the segment enters the box; null if it misses or starts inside.
        internal float? Enter(Vector3 a, Vector3 b)
        {
            if (Vector3.Distance(ClosestPointOnBounds(a), a) == 0) return null;
            Vector3 lo = transform.position - size / 2, hi = transform.position + size / 2, d = b - a;
            float enter = 0, leave = 1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (a[i] < lo[i] || a[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - a[i]) / d[i], t2 = (hi[i] - a[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter <= leave ? enter : null;
        }
    }

    public class BoxCollider : Collider { }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders => Engine.objects.SelectMany(g => g.components.OfType<Collider>());

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders.Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = 2;
            foreach (var c in Colliders)
                if (c.Enter(start, end) is float t && t < nearest)
                {
                    nearest = t;
                    hitInfo.transform = c.transform;
                }
            return nearest <= 1;
        }

        /// <summary>
        /// Does nothing here, whereas Unity stops the pair from colliding; this stub has no
        /// collision response at all.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector3 position) => this.position = position;

        /// <summary>
        /// Changes velocity directly, unlike Unity, whose default force mode applies a force that
        /// the body's mass scales down.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            var away = position - (explosionPosition - Vector3.up * upwardsModifier);
            velocity += away.normalized * explosionForce * (1 - Vector3.Distance(position, explosionPosition) / explosionRadius);
        }

        internal void Move()
        {
            velocity.y -= 9.81f * Time.deltaTime;
            position += velocity * Time.deltaTime;
            if (position.y < 0)
            {
                transform.position.y = 0;
                velocity = Vector3.zero;
            }
        }
    }

    // A clip played or cross-faded counts as playing for 1 s of game time and stops the others.
    public class Animation : Behaviour
    {
        string clip;
        float until;

        public void Play(string animation)
        {
            clip = animation;
            Rewind();
        }

        public void CrossFade(string animation) => Play(animation);
        public void Rewind() => until = Time.time + 1;
        public bool IsPlaying(string name) => clip == name && Time.time < until;

        public void Stop(string name)
        {
            if (clip == name) clip = null;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool loop, isPlaying;
        /// <summary>
        /// Once set, isPlaying stays true here, whereas Unity clears it when a clip that does not
        /// loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct;
    }

    public class GUIText : Behaviour
    {
        public string text;
        public TextAnchor anchor;
    }

    public enum TextAnchor { UpperCenter, MiddleCenter }
}
