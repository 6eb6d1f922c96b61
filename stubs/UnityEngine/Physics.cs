// Stand-in for the Unity engine's 2D physics, plainly: Rigidbody2D moves its object each fixed step, box
// overlaps send OnTriggerEnter2D / OnCollisionEnter2D to both objects, Physics2D.Raycast finds the nearest box.
// No forces. Also the rendering and audio components the game touches (no renderer, no sound device).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2? nextPosition;
        float? nextRotation;
        public float rotation { get => transform.rawAngle; set => transform.rawAngle = value; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 p) => nextPosition = p;
        public void MoveRotation(float angle) => nextRotation = angle;

        /// <summary>
        /// A body moves by velocity alone, or jumps to the MovePosition target, with no gravity,
        /// drag or push-out from other colliders, unlike a dynamic Unity body, which falls under
        /// gravity and is kept out of solid colliders.
        /// </summary>
        internal void Step(float dt)
        {
            position = nextPosition ?? position + velocity * dt;
            if (nextRotation.HasValue) rotation = nextRotation.Value;
            nextPosition = null;
            nextRotation = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box is centred on the transform with no offset, and a rotated box is widened to an
        /// axis-aligned one, so tilted boxes report overlaps and ray hits wider than Unity's exact
        /// shape tests would.
        /// </summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            var c = transform.position;
            var s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            float ex = Math.Abs(Mathf.Cos(a)) * hx + Math.Abs(Mathf.Sin(a)) * hy;
            float ey = Math.Abs(Mathf.Sin(a)) * hx + Math.Abs(Mathf.Cos(a)) * hy;
            return (new Vector2(c.x - ex, c.y - ey), new Vector2(c.x + ex, c.y + ey));
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        /// <summary>
        /// An unknown name is appended as a new layer and its index returned, unlike Unity, where
        /// NameToLayer gives -1 for a layer that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static void Clear() => touching.Clear();

        static List<BoxCollider2D> Colliders() => Engine.ActiveComponents<BoxCollider2D>().Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.ActiveComponents<Rigidbody2D>().ToList())
                if (!rb.destroyed) rb.Step(dt);
            var colliders = Colliders();
            var bounds = colliders.Select(c => c.Bounds()).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
                    if ((ra == null && rbB == null) || ra == rbB) continue;
                    var (amin, amax) = bounds[i];
                    var (bmin, bmax) = bounds[j];
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y) continue;
                    now.Add((a, b));
                    // Only Enter messages are sent, once per pair while it keeps overlapping; the
                    // stub never sends the Stay or Exit messages that Unity does.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching = now;
        }

        static void Tell(Collider2D self, string message, object other)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                    if (!go.destroyed && b.isActiveAndEnabled) Engine.Send(b, message, other);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            var d = direction.normalized;
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = c.Bounds();
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1)) continue;
                if (best.collider == null || t0 < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t0 };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (isActiveAndEnabled && clip != null) Debug.Log("[sound] " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}
