// Stand-in for Unity's 2D physics as the game uses it: trigger detection only. Every frame the
// enabled Circle/Box/Capsule colliders on active objects that overlap (world position, offset,
// rotation and scale) send OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D to the
// behaviours of both objects. No forces, no collision responses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Empty in this stub, unlike Unity's Rigidbody2D, which simulates a body; here it only joins
    /// the colliders found by GetComponentInParent into one body, so they never trigger each other,
    /// and its GameObject also gets their trigger messages.
    /// </summary>
    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The world shape: a convex set of points (1, 2 or 4) grown by a radius.</summary>
        internal virtual void Shape(List<Vector2> pts, out float radius) { pts.Add(transform.TransformPoint(offset)); radius = 0; }

        public Bounds bounds
        {
            get
            {
                List<Vector2> p = new List<Vector2>();
                float r;
                Shape(p, out r);
                Vector2 lo = p[0], hi = p[0];
                foreach (Vector2 v in p) { lo = new Vector2(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y)); hi = new Vector2(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y)); }
                lo -= new Vector2(r, r); hi += new Vector2(r, r);
                return new Bounds((lo + hi) / 2, hi - lo);
            }
        }

        internal float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override void Shape(List<Vector2> pts, out float r) { pts.Add(transform.TransformPoint(offset)); r = radius * MaxScale; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override void Shape(List<Vector2> pts, out float r)
        {
            Vector2 h = size / 2;
            pts.Add(transform.TransformPoint(offset + new Vector2(-h.x, -h.y)));
            pts.Add(transform.TransformPoint(offset + new Vector2(h.x, -h.y)));
            pts.Add(transform.TransformPoint(offset + new Vector2(h.x, h.y)));
            pts.Add(transform.TransformPoint(offset + new Vector2(-h.x, h.y)));
            r = 0;
        }
    }

    public enum CapsuleDirection2D { Vertical }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public CapsuleDirection2D direction { get; set; }
        internal override void Shape(List<Vector2> pts, out float r)
        {
            bool v = direction == CapsuleDirection2D.Vertical;
            float rad = (v ? size.x : size.y) / 2, half = Math.Max(0, (v ? size.y : size.x) / 2 - rad);
            Vector2 d = v ? new Vector2(0, half) : new Vector2(half, 0);
            pts.Add(transform.TransformPoint(offset - d));
            pts.Add(transform.TransformPoint(offset + d));
            r = rad * MaxScale;
        }
    }

    public static class Physics2D
    {
        static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static HashSet<long> s_Touching = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> s_Pairs = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        internal static void Register(Collider2D c) => s_Colliders.Add(c);
        internal static void Clear() { s_Colliders.Clear(); s_Touching.Clear(); s_Pairs.Clear(); }
        internal static void Compact() => s_Colliders.RemoveAll(c => c.m_Destroyed);

        struct Body { public Collider2D c; public List<Vector2> pts; public float r; public Vector2 lo, hi; }

        internal static void Simulate()
        {
            List<Body> bodies = new List<Body>();
            foreach (Collider2D c in s_Colliders)
            {
                if (c.m_Destroyed || !c.m_Enabled || c.m_GameObject.m_IsAsset || !c.m_GameObject.activeInHierarchy) continue;
                Body b = new Body { c = c, pts = new List<Vector2>() };
                c.Shape(b.pts, out b.r);
                b.lo = b.hi = b.pts[0];
                foreach (Vector2 v in b.pts) { b.lo = new Vector2(Math.Min(b.lo.x, v.x), Math.Min(b.lo.y, v.y)); b.hi = new Vector2(Math.Max(b.hi.x, v.x), Math.Max(b.hi.y, v.y)); }
                b.lo -= new Vector2(b.r, b.r); b.hi += new Vector2(b.r, b.r);
                bodies.Add(b);
            }
            bodies.Sort((a, b) => a.lo.x.CompareTo(b.lo.x));
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider2D, Collider2D>> enter = new List<KeyValuePair<Collider2D, Collider2D>>(), stay = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < bodies.Count; i++)
            {
                Body a = bodies[i];
                for (int j = i + 1; j < bodies.Count && bodies[j].lo.x <= a.hi.x; j++)
                {
                    Body b = bodies[j];
                    if (b.lo.y > a.hi.y || b.hi.y < a.lo.y) continue;
                    // Unity sends trigger messages only when at least one of the two colliders has
                    // a Rigidbody2D; this stub needs only that one of them is a trigger, so two
                    // colliders without any body still trigger each other.
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (a.c.m_GameObject == b.c.m_GameObject) continue;
                    Rigidbody2D ra = a.c.attachedRigidbody;
                    if (ra != null && ra == b.c.attachedRigidbody) continue;
                    if (Distance(a.pts, b.pts) > a.r + b.r) continue;
                    long key = Key(a.c, b.c);
                    now.Add(key);
                    KeyValuePair<Collider2D, Collider2D> p = new KeyValuePair<Collider2D, Collider2D>(a.c, b.c);
                    if (s_Touching.Contains(key)) stay.Add(s_Pairs[key]);
                    else { s_Pairs[key] = p; enter.Add(p); }
                }
            }
            List<KeyValuePair<Collider2D, Collider2D>> exit = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (long k in s_Touching) if (!now.Contains(k)) { exit.Add(s_Pairs[k]); s_Pairs.Remove(k); }
            s_Touching = now;
            foreach (var p in enter) Send(p, "OnTriggerEnter2D");
            foreach (var p in stay) Send(p, "OnTriggerStay2D");
            foreach (var p in exit) Send(p, "OnTriggerExit2D");
        }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static void Send(KeyValuePair<Collider2D, Collider2D> p, string msg)
        {
            Deliver(p.Key, p.Value, msg);
            Deliver(p.Value, p.Key, msg);
        }

        static void Deliver(Collider2D self, Collider2D other, string msg)
        {
            // If either collider has been destroyed, no message is sent, so such a pair never gets
            // OnTriggerExit2D here; Unity, with Physics2D.callbacksOnDisable at its default of
            // true, sends the exit when a collider is destroyed.
            if (self.m_Destroyed || other.m_Destroyed) return;
            GameObject g = self.m_GameObject;
            DeliverTo(g, other, msg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.m_GameObject != g) DeliverTo(rb.m_GameObject, other, msg);
        }

        static void DeliverTo(GameObject g, Collider2D other, string msg)
        {
            if (!g.activeInHierarchy) return;
            // Only active, enabled MonoBehaviours that have had Awake get the message here,
            // whereas Unity also sends trigger messages to disabled MonoBehaviours.
            foreach (Component c in g.m_Components.ToArray())
                if (c is MonoBehaviour b && b.isActiveAndEnabled && b.m_Awoken) Engine.CallWith(b, msg, other);
        }

        // ---- geometry: distance between two convex point sets (1 point, a segment or a polygon) ----

        internal static float Distance(List<Vector2> a, List<Vector2> b)
        {
            if (a.Count >= 3) foreach (Vector2 p in b) if (Inside(a, p)) return 0;
            if (b.Count >= 3) foreach (Vector2 p in a) if (Inside(b, p)) return 0;
            float best = float.MaxValue;
            int na = a.Count >= 3 ? a.Count : Math.Max(1, a.Count - 1), nb = b.Count >= 3 ? b.Count : Math.Max(1, b.Count - 1);
            for (int i = 0; i < na; i++)
                for (int j = 0; j < nb; j++)
                    best = Math.Min(best, SegSeg(a[i], a[(i + 1) % a.Count], b[j], b[(j + 1) % b.Count]));
            return best;
        }

        static bool Inside(List<Vector2> poly, Vector2 p)
        {
            int sign = 0;
            for (int i = 0; i < poly.Count; i++)
            {
                Vector2 a = poly[i], b = poly[(i + 1) % poly.Count];
                float cr = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                int s = cr > 0 ? 1 : cr < 0 ? -1 : 0;
                if (s == 0) continue;
                if (sign == 0) sign = s; else if (s != sign) return false;
            }
            return true;
        }

        static float SegSeg(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            if (Cross(p1, p2, q1) * Cross(p1, p2, q2) < 0 && Cross(q1, q2, p1) * Cross(q1, q2, p2) < 0) return 0;
            return Math.Min(Math.Min(PtSeg(p1, q1, q2), PtSeg(p2, q1, q2)), Math.Min(PtSeg(q1, p1, p2), PtSeg(q2, p1, p2)));
        }

        static float Cross(Vector2 a, Vector2 b, Vector2 c) => (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);

        static float PtSeg(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float l = ab.sqrMagnitude;
            float t = l < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / l);
            return (p - (a + ab * t)).magnitude;
        }
    }
}
