// A stand-in for the Unity engine (see README.md): bodies, boxes, gravity, landing on solid boxes and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
        Vector2 force;

        //Taken in the next physics step, as force / mass x step time, with mass 1
        public void AddForce(Vector2 force)
        {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }

        internal void Move()
        {
            var step = Host.FrameTime;
            velocity = new Vector2(velocity.x + (Physics2D.gravity.x * gravityScale + force.x) * step,
                velocity.y + (Physics2D.gravity.y * gravityScale + force.y) * step);
            force = new Vector2(0, 0);
            var damping = 1 / (1 + drag * step);
            velocity = new Vector2(velocity.x * damping, velocity.y * damping);
            transform.position += new Vector3(velocity.x * step, velocity.y * step, 0);
        }
    }

    public class Collider2D : Component
    {
        static int count;
        internal readonly int id = count++;
        public bool isTrigger;

        //The body on its own object or on its nearest ancestor
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 center => new Vector2(transform.position.x + offset.x, transform.position.y + offset.y);

        //How deep the two boxes overlap on each axis; both positive when they overlap
        internal Vector2 Overlap(BoxCollider2D other)
        {
            return new Vector2((size.x + other.size.x) / 2 - Math.Abs(center.x - other.center.x),
                (size.y + other.size.y) / 2 - Math.Abs(center.y - other.center.y));
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step()
        {
            var boxes = Host.loaded.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>())
                .OrderBy(b => b.id).ToList();
            var bodies = boxes.ToDictionary(b => b, b => b.attachedRigidbody);
            var walls = boxes.Where(b => !b.isTrigger && bodies[b] == null).ToList();

            foreach (var body in Host.loaded.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Move();
                // Body boxes are pushed only out of solid boxes that have no body, so two bodies
                // pass through each other here, unlike Unity, where two dynamic bodies collide.
                foreach (var box in boxes.Where(b => !b.isTrigger && bodies[b] == body))
                {
                    foreach (var wall in walls)
                        PushOut(body, box, wall);
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    var depth = a.Overlap(b);
                    if ((a.isTrigger || b.isTrigger) && bodies[a] != bodies[b] && depth.x > 0 && depth.y > 0)
                        now.Add((a, b));
                }
            }

            var was = touching;
            touching = now;
            foreach (var (a, b) in was.Where(p => !now.Contains(p) && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy))
            {
                Host.Message(a.gameObject, "OnTriggerExit2D", b);
                Host.Message(b.gameObject, "OnTriggerExit2D", a);
            }
            // This stub sends only enter and exit messages; Unity also sends OnTriggerStay2D while
            // an overlap lasts and OnCollision messages for solid contacts.
            foreach (var (a, b) in now.Where(p => !was.Contains(p)).OrderBy(p => p.Item1.id).ThenBy(p => p.Item2.id).ToList())
            {
                Host.Message(a.gameObject, "OnTriggerEnter2D", b);
                Host.Message(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        //Along the axis of least overlap; the body's velocity on that axis becomes 0
        static void PushOut(Rigidbody2D body, BoxCollider2D box, BoxCollider2D wall)
        {
            var depth = box.Overlap(wall);
            if (depth.x <= 0 || depth.y <= 0)
                return;
            if (depth.x < depth.y)
            {
                body.transform.position += new Vector3(Math.Sign(box.center.x - wall.center.x) * depth.x, 0, 0);
                body.velocity = new Vector2(0, body.velocity.y);
            }
            else
            {
                body.transform.position += new Vector3(0, Math.Sign(box.center.y - wall.center.y) * depth.y, 0);
                body.velocity = new Vector2(body.velocity.x, 0);
            }
        }
    }
}
