// Stand-in for the Unity engine's built-in components and services: plain 2D physics (Rigidbody2D,
// BoxCollider2D, contacts, raycasts), Camera, Animator, LineRenderer, SpriteRenderer, UI.Text, Screen,
// the Inspector attributes and NetworkDiscovery. Only the members that are called; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        // Colliders without a dynamic body that this body came to rest on.
        [NonSerialized] internal readonly List<BoxCollider2D> Supports = new List<BoxCollider2D>();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    /// <summary>
    /// Bounds are an axis-aligned box centred on the position with no offset or rotation in this
    /// stub, unlike Unity's collider, which has an offset and turns with the object.
    /// </summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal Rect Bounds
        {
            get
            {
                Vector3 scale = transform.LossyScale;
                return new Rect(transform.position, new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y)));
            }
        }

        internal bool IsDynamic => GetComponent<Rigidbody2D>() is Rigidbody2D body && !body.isKinematic;
    }

    internal struct Rect
    {
        public Vector2 Min, Max;
        public Rect(Vector2 centre, Vector2 size) { Min = centre - size / 2; Max = centre + size / 2; }
        public bool Overlaps(Rect o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public BoxCollider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> _contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly HashSet<BoxCollider2D> _known = new HashSet<BoxCollider2D>();

        static List<BoxCollider2D> Colliders() =>
            Engine.ActiveObjects().Select(go => go.GetComponent<BoxCollider2D>()).Where(c => c != null && c.enabled).ToList();

        internal static void Clear()
        {
            _contacts.Clear();
            _known.Clear();
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Engine.ActiveObjects().Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                if (!body.isKinematic && body.Supports.Count == 0) body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<BoxCollider2D> colliders = Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var begun = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // A pair counts when either side has a Rigidbody2D, kinematic ones included,
                    // unlike Unity, where by default a kinematic body meeting a bodyless collider
                    // reports no collision.
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !a.Bounds.Overlaps(b.Bounds)) continue;
                    now.Add((a, b));
                    if (!_contacts.Contains((a, b)) && _known.Contains(a) && _known.Contains(b)) begun.Add((a, b));
                }
            _contacts.Clear();
            _contacts.UnionWith(now);
            _known.Clear();
            _known.UnionWith(colliders);
            foreach (Rigidbody2D body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.Supports.RemoveAll(c => !now.Contains((c, body.GetComponent<BoxCollider2D>())) && !now.Contains((body.GetComponent<BoxCollider2D>(), c)));

            foreach (var (a, b) in begun)
            {
                Rest(a, b);
                Rest(b, a);
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        static void Rest(BoxCollider2D collider, BoxCollider2D other)
        {
            // This stub does not push bodies apart as Unity does: a dynamic body touching a
            // bodyless or kinematic collider stops dead and gets no gravity until the overlap
            // ends.
            if (!collider.IsDynamic || other.IsDynamic) return;
            Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
            body.velocity = Vector2.zero;
            body.Supports.Add(other);
        }

        // The first collider met along the ray; a zero direction tests the point itself.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var best = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider2D c in Colliders())
            {
                Rect r = c.Bounds;
                float enter = 0, exit = distance;
                for (int axis = 0; axis < 2 && enter <= exit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float min = axis == 0 ? r.Min.x : r.Min.y, max = axis == 0 ? r.Max.x : r.Max.y;
                    if (Mathf.Abs(d) < 1e-9f) { if (o < min || o > max) exit = -1; continue; }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Mathf.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Mathf.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    best = new RaycastHit2D { collider = c, point = origin + direction * enter };
                }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) =>
            Raycast(start, (end - start).normalized, (end - start).magnitude);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main =>
            Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic: the world point under the pixel, looking along +z.
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3(pixel.x - Screen.width / 2f, pixel.y - Screen.height / 2f, 0) * unitsPerPixel;
            return new Ray { origin = transform.position + offset, direction = new Vector3(0, 0, 1) };
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class LineRenderer : Behaviour
    {
        [NonSerialized] readonly List<Vector3> _positions = new List<Vector3>();

        public int positionCount
        {
            get => _positions.Count;
            set
            {
                if (value < _positions.Count) _positions.RemoveRange(value, _positions.Count - value);
                while (_positions.Count < value) _positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 600;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class LayerMask
    {
        static readonly string[] _builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static string LayerToName(int layer) => layer < _builtIn.Length ? _builtIn[layer] : "";
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub ignores the type, unlike Unity, which adds the required component when the one
        /// carrying the attribute is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : Behaviour { }
}
