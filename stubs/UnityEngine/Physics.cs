// Stand-in for the Unity engine (not Unity itself): a plain 2D physics step. Bodies have mass 1;
// colliders are boxes whose rotation is ignored; a new contact bounces the bodies back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// A box with a size, unlike Unity, where Collider2D is abstract and the box shape is
    /// BoxCollider2D.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float angularDrag;
        Vector2 pending;

        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>A force, turned by the body's rotation, that the next physics step applies.</summary>
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            var force = relativeForce.Turned(transform.rotation.angle);
            pending = pending + (mode == ForceMode2D.Impulse ? force : force * Time.deltaTime);
        }

        internal static void Step(List<GameObject> active)
        {
            float dt = Time.deltaTime;
            var before = new Dictionary<Rigidbody2D, Vector3>();
            foreach (var body in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                var position = body.transform.position;
                before[body] = position;
                body.velocity = (body.velocity + body.pending) * (1 / (1 + dt * body.drag));
                body.pending = Vector2.zero;
                body.transform.position = new Vector3(position.x + body.velocity.x * dt, position.y + body.velocity.y * dt, 0);
            }

            var colliders = active.Where(g => g.GetComponent<Collider2D>() != null)
                .Select(g => (box: g.GetComponent<Collider2D>(), body: g.GetComponent<Rigidbody2D>())).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i].box, b = colliders[j].box;
                    var bodies = new[] { colliders[i].body, colliders[j].body }.Where(r => r != null).ToList();
                    if (bodies.Count == 0)
                    {
                        continue;
                    }
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    float overlapX = (a.size.x + b.size.x) / 2 - Math.Abs(pb.x - pa.x);
                    float overlapY = (a.size.y + b.size.y) / 2 - Math.Abs(pb.y - pa.y);
                    if (overlapX <= 0 || overlapY <= 0)
                    {
                        touching.Remove((a, b));
                        continue;
                    }
                    if (!touching.Add((a, b)))
                    {
                        continue;
                    }
                    // Every new contact reflects and rewinds the bodies, whatever their materials.
                    // Unity's bodies bounce only with a bouncy physics material and are pushed
                    // apart rather than moved back to their start-of-step positions.
                    foreach (var body in bodies)
                    {
                        // Reflected off the side that overlaps least, and back out of the contact.
                        if (overlapX < overlapY)
                        {
                            body.velocity.x = -body.velocity.x;
                        }
                        else
                        {
                            body.velocity.y = -body.velocity.y;
                        }
                        body.transform.position = before[body];
                    }
                    Hit(a, b);
                    Hit(b, a);
                }
            }
        }

        static void Hit(Collider2D self, Collider2D other)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, "OnCollisionEnter2D", new Collision2D { collider = other });
            }
        }
    }
}
