// Stand-in for Unity's engine: 2D physics, plainly. Bodies move by their velocity, with no gravity; boxes
// that begin to overlap send OnCollisionEnter2D, or OnTriggerEnter2D when one is a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None,
        FreezeAll
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public PhysicsMaterial2D sharedMaterial;

        // A mass of 1, pushed for one fixed step.
        public void AddForce(Vector2 _force)
        {
            velocity += _force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapBox(Vector2 _point, Vector2 _size, float _angle, int _layerMask)
        {
            // _angle is ignored, and every collider's box stays axis-aligned whatever its
            // transform's rotation; Unity turns both by their angles.
            return Colliders(_layerMask).FirstOrDefault(collider => Overlap(_point, _size * 0.5f, collider));
        }

        public static Collider2D Linecast(Vector2 _start, Vector2 _end, int _layerMask)
        {
            // Gives the first matching enabled collider in object order, as a Collider2D; Unity
            // gives a RaycastHit2D for the hit closest to _start.
            return Colliders(_layerMask).FirstOrDefault(collider => Crosses(_start, _end, collider));
        }

        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                if (body.constraints != RigidbodyConstraints2D.FreezeAll)
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            List<Collider2D> colliders = Colliders(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int first = 0; first < colliders.Count; first++)
                for (int second = first + 1; second < colliders.Count; second++)
                    if (Overlap(colliders[first].transform.position, HalfSize(colliders[first]), colliders[second]))
                        now.Add((colliders[first], colliders[second]));
            // Only entry messages are sent, bodies are never pushed apart, and neither collider
            // needs a Rigidbody2D; Unity also sends stay and exit messages, resolves solid
            // contacts and needs a Rigidbody2D on at least one of the two.
            foreach ((Collider2D a, Collider2D b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                Touch(a, b);
                Touch(b, a);
            }
            touching = now;
        }

        private static void Touch(Collider2D _self, Collider2D _other)
        {
            if (_self.isTrigger || _other.isTrigger)
                Host.Send(_self.gameObject, "OnTriggerEnter2D", _other);
            else
                Host.Send(_self.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = _other.gameObject });
        }

        private static List<Collider2D> Colliders(int _layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(collider => collider.enabled && (_layerMask & 1 << collider.gameObject.layer) != 0).ToList();
        }

        private static Vector2 HalfSize(Collider2D _collider)
        {
            Vector3 scale = _collider.transform.lossyScale;
            Vector2 size = _collider is BoxCollider2D box ? box.size : new Vector2(1, 1);
            return new Vector2(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y)) * 0.5f;
        }

        private static bool Overlap(Vector2 _center, Vector2 _half, Collider2D _collider)
        {
            Vector2 center = _collider.transform.position, half = HalfSize(_collider);
            return System.Math.Abs(_center.x - center.x) <= _half.x + half.x && System.Math.Abs(_center.y - center.y) <= _half.y + half.y;
        }

        // Whether the segment passes through the collider's box: where it is inside the box on both axes.
        private static bool Crosses(Vector2 _start, Vector2 _end, Collider2D _collider)
        {
            Vector2 center = _collider.transform.position, half = HalfSize(_collider);
            float[] from = { _start.x, _start.y }, delta = { _end.x - _start.x, _end.y - _start.y };
            float[] low = { center.x - half.x, center.y - half.y }, high = { center.x + half.x, center.y + half.y };
            float enter = 0, leave = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                if (delta[axis] == 0)
                {
                    if (from[axis] < low[axis] || from[axis] > high[axis])
                        return false;
                    continue;
                }
                float near = (low[axis] - from[axis]) / delta[axis], far = (high[axis] - from[axis]) / delta[axis];
                enter = System.Math.Max(enter, System.Math.Min(near, far));
                leave = System.Math.Min(leave, System.Math.Max(near, far));
            }
            return enter <= leave;
        }
    }
}
