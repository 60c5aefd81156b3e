// Stand-in for the Unity engine's 2D physics: bodies move by their velocity and gravity, colliders
// overlap by their bounds, and trigger messages go to both objects of a pair.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1, angularVelocity, drag;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic) velocity += Physics2D.gravity * gravityScale * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            var p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Vector2 center => transform.position + Vector3.Scale(transform.lossyScale, offset);
        internal virtual Vector2 half => Vector2.zero;
        internal virtual float circle => -1;
        internal bool Overlaps(Vector2 p, float r)
        {
            if (float.IsInfinity(r)) return true;
            if (circle >= 0) return Vector2.Distance(center, p) <= circle + r;
            Vector2 c = center, h = half;
            float cx = Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), cy = Mathf.Clamp(p.y, c.y - h.y, c.y + h.y);
            return Vector2.Distance(new Vector2(cx, cy), p) <= r;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float circle { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 half => new Vector2(circle, circle);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (var g in Engine.ActiveObjects())
                foreach (var c in g.components)
                    if (c is Collider2D col && col.isEnabled && !col.destroyed) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var g in Engine.ActiveObjects())
                foreach (var c in g.components)
                    if (c is Rigidbody2D rb) rb.Step(dt);
            var cols = Live();
            int n = cols.Count;
            var body = new Rigidbody2D[n];
            var shape = new Box[n];
            for (int i = 0; i < n; i++) { body[i] = cols[i].attachedRigidbody; shape[i] = new Box(cols[i]); }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (body[i] == null && body[j] == null || body[i] != null && body[i] == body[j]) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (shape[i].Overlaps(shape[j])) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList())
            {
                touching.Add(p);
                Message(p.Item1, p.Item2, "OnTriggerEnter2D");
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                touching.Remove(p);
                Message(p.Item1, p.Item2, "OnTriggerExit2D");
            }
        }

        /// <summary>A collider's shape at the start of the contact test.</summary>
        readonly struct Box
        {
            readonly Vector2 c, h;
            readonly float r;
            public Box(Collider2D col) { c = col.center; h = col.half; r = col.circle; }
            public bool Overlaps(Box o)
            {
                if (r >= 0 && o.r >= 0) return Vector2.Distance(c, o.c) <= r + o.r;
                if (r >= 0) return o.Touches(c, r);
                if (o.r >= 0) return Touches(o.c, o.r);
                return Math.Abs(c.x - o.c.x) <= h.x + o.h.x && Math.Abs(c.y - o.c.y) <= h.y + o.h.y;
            }
            bool Touches(Vector2 p, float pr) =>
                Vector2.Distance(new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y)), p) <= pr;
        }
        static void Message(Collider2D a, Collider2D b, string name)
        {
            if (a.gameObject.activeInHierarchy && !b.destroyed) a.gameObject.SendMessage(name, b);
            if (b.gameObject.activeInHierarchy && !a.destroyed) b.gameObject.SendMessage(name, a);
        }
        /// <summary>An object that is disabled or destroyed leaves its contacts with no exit message.</summary>
        internal static void Forget(GameObject g) { }
        internal static void Reset() { touching.Clear(); gravity = new Vector2(0, -9.81f); }

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircleAll(point, radius).FirstOrDefault();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, -5);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, radius)).ToArray();
    }
}
