// Stand-in for the Unity engine's built-in components and assets. There is no renderer or audio device:
// those keep what they are given, and the draw calls do nothing. The one animation, the scripts'
// PointObject controller, grows and shrinks its object; colliders take their object's scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // The orthographic mapping of the fixed screen.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract bool Contains(Vector2 p);

        // The world scale of its object, which its size takes; at scale 0 it touches nothing.
        internal Vector2 Scale
        {
            get
            {
                Vector2 s = transform.WorldScale();
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal bool Solid { get { Vector2 s = Scale; return s.x > 0 && s.y > 0; } }

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
            {
                Vector2 d = (Vector2)a.transform.position - (Vector2)b.transform.position;
                return d.x * d.x + d.y * d.y <= (a.Radius + b.Radius) * (a.Radius + b.Radius);
            }
            if (this is CircleCollider2D c) return ((BoxCollider2D)other).Distance(c.transform.position) <= c.Radius;
            if (other is CircleCollider2D c2) return ((BoxCollider2D)this).Distance(c2.transform.position) <= c2.Radius;
            Vector2[] p = ((BoxCollider2D)this).Corners(), q = ((BoxCollider2D)other).Corners();
            return !Separated(p, q, transform.eulerAngles.z) && !Separated(q, p, other.transform.eulerAngles.z);
        }

        // Whether an axis of the first box, turned by its angle, separates the two (the separating axis test).
        // The axes come from the angle, so that a box shrunk to a point still has them.
        static bool Separated(Vector2[] p, Vector2[] q, float angle)
        {
            for (int i = 0; i < 2; i++)
            {
                Vector2 axis = Transform.Turn(new Vector2(1 - i, i), angle);
                float pMin = p.Min(v => Dot(v, axis)), pMax = p.Max(v => Dot(v, axis));
                float qMin = q.Min(v => Dot(v, axis)), qMax = q.Max(v => Dot(v, axis));
                if (qMax < pMin || qMin > pMax) return true;
            }
            return false;
        }

        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // The radius in the world: the larger of its scale's two sides.
        internal float Radius { get { Vector2 s = Scale; return radius * Math.Max(s.x, s.y); } }

        internal override bool Contains(Vector2 p)
        {
            Vector2 d = p - (Vector2)transform.position;
            return d.x * d.x + d.y * d.y <= Radius * Radius;
        }
    }

    // A box of its size, scaled, at its object's position, turned with its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        Vector2 Size { get { Vector2 s = Scale; return new Vector2(size.x * s.x, size.y * s.y); } }

        Vector2 Local(Vector2 p) { return Transform.Turn(p - (Vector2)transform.position, -transform.eulerAngles.z); }

        internal float Distance(Vector2 p)
        {
            Vector2 l = Local(p), s = Size;
            float dx = Math.Max(Math.Abs(l.x) - s.x / 2, 0), dy = Math.Max(Math.Abs(l.y) - s.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal override bool Contains(Vector2 p) { return Distance(p) == 0; }

        // The corners in world space.
        internal Vector2[] Corners()
        {
            Vector2 s = Size;
            float x = s.x / 2, y = s.y / 2, a = transform.eulerAngles.z;
            Vector2 c = transform.position;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }
                .Select(v => c + Transform.Turn(v, a)).ToArray();
        }
    }

    // Kept as data: nothing falls and no force moves anything.
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float angularVelocity;
        public void AddTorque(float torque) { angularVelocity += torque; }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            Rigidbody2D rb = other.attachedRigidbody;
            gameObject = rb != null ? rb.gameObject : other.gameObject;
        }
        public GameObject gameObject { get; private set; }
    }

    public static class Physics2D
    {
        // The enabled collider that holds the point, the one with the lowest z first.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.Solid && c.Contains(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }

    public class RuntimeAnimatorController : Object { }

    // Stands in for the scripts' PointObject controller: each frame its object grows toward full size
    // while Ended is not set, and shrinks toward nothing while it is, over a quarter of a second.
    public class Animator : Behaviour
    {
        const float Rate = 4;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        internal void Animate(float dt)
        {
            float s = transform.localScale.x;
            s = GetBool("Ended") ? Math.Max(s - Rate * dt, 0) : Math.Min(s + Rate * dt, 1);
            transform.localScale = new Vector3(s, s, s);
        }
    }

    public class ParticleSystem : Component
    {
        public float startRotation;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    // No audio device.
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // No assets are shipped.
    public static class Resources
    {
        public static Object Load(string path) { return null; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(string contents) { shader = new Shader(); }
        public Shader shader { get; private set; }
        public bool SetPass(int pass) { return true; }
    }

    // No renderer: the draw calls do nothing.
    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
