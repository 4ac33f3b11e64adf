// Stand-in for the Unity engine: box physics without rotation, triggers, collisions and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public abstract class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public override Bounds bounds {
            get {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + center, Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))));
            }
        }
    }

    public struct Bounds {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Collision {
        public Collider collider;
    }

    public struct RaycastHit {
        public Vector3 normal;
    }

    public struct LayerMask {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class PhysicMaterial : Object {
    }

    public class Collider2D : Behaviour {
    }

    public class EdgeCollider2D : Collider2D {
        public Vector2[] points = new Vector2[0];
    }

    public static class Physics {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest enabled box on a layer in the mask that the ray enters within maxDistance;
        // boxes that hold the origin are skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool found = false;
            foreach(BoxCollider box in Engine.All<BoxCollider>()) {
                if(!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                Bounds b = box.bounds;
                float enter = 0, exit = float.MaxValue;
                int axis = -1;
                for(int i = 0; i < 3; i++) {
                    if(direction[i] == 0) {
                        if(origin[i] <= b.min[i] || origin[i] >= b.max[i]) exit = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                    if(Math.Min(t1, t2) > enter) {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if(axis < 0 || enter > exit || enter > maxDistance) continue;
                maxDistance = enter;
                found = true;
                hitInfo.normal = new Vector3();
                hitInfo.normal[axis] = -Math.Sign(direction[axis]);
            }
            return found;
        }

        internal static void Reset() {
            touching.Clear();
        }

        // Moves the rigidbodies, sends the enter messages of boxes that begin to overlap, and
        // pushes a rigidbody's box out of a solid box that has none.
        internal static void Step() {
            foreach(Rigidbody body in Engine.All<Rigidbody>()) {
                if(body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<BoxCollider> boxes = Engine.All<BoxCollider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for(int i = 0; i < boxes.Count; i++) {
                for(int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody bodyA = a.GetComponent<Rigidbody>(), bodyB = b.GetComponent<Rigidbody>();
                    if(bodyA == null && bodyB == null) continue;
                    Bounds boundsA = a.bounds, boundsB = b.bounds;
                    Vector3 overlap = new Vector3();
                    for(int k = 0; k < 3; k++) overlap[k] = Math.Min(boundsA.max[k], boundsB.max[k]) - Math.Max(boundsA.min[k], boundsB.min[k]);
                    if(overlap.x <= 0 || overlap.y <= 0 || overlap.z <= 0) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    now.Add((a, b));
                    if(!touching.Contains((a, b))) {
                        if(trigger) {
                            Engine.Send(a.gameObject, "OnTriggerEnter", b);
                            Engine.Send(b.gameObject, "OnTriggerEnter", a);
                        } else {
                            Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                            Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                        }
                    }
                    if(trigger || (bodyA == null) == (bodyB == null)) continue;
                    Rigidbody body = bodyA ?? bodyB;
                    Bounds mine = bodyA != null ? boundsA : boundsB, other = bodyA != null ? boundsB : boundsA;
                    int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
                    Vector3 push = new Vector3(), velocity = body.velocity;
                    push[axis] = mine.center[axis] < other.center[axis] ? -overlap[axis] : overlap[axis];
                    body.transform.position += push;
                    velocity[axis] = 0;
                    body.velocity = velocity;
                }
            }
            touching = now;
        }
    }
}
