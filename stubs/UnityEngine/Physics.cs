// Stand-in for the Unity engine: colliders, rigidbody, layers and trigger detection between box colliders
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Gives a zero-size box at the transform's position, unlike Unity, where bounds enclose
        /// the collider's actual shape in world space.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parent)
                {
                    Rigidbody body = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
                    if ((object)body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The world-space box around the collider's eight transformed corners.
        public override Bounds bounds
        {
            get
            {
                Vector3 half = size * 0.5f;
                Vector3 lo = Vector3.zero, hi = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    Vector3 p = transform.TransformPoint(corner);
                    lo = i == 0 ? p : Vector3.Min(lo, p);
                    hi = i == 0 ? p : Vector3.Max(hi, p);
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    // A body groups the colliders under it: they do not touch each other.
    public sealed class Rigidbody : Component
    {
    }

    // Only named as a parameter type by the game.
    public struct RaycastHit
    {
    }

    public struct LayerMask
    {
        // The project's layers: Unity's built-in ones; any other name gets the next free user layer.
        private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        private static readonly List<string> userLayers = new List<string>();

        /// <summary>
        /// An unknown name gets the next user layer from 8 up (the first such name gives 8, the
        /// next 9), unlike Unity, which returns -1 for a name with no layer.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int index = System.Array.IndexOf(layerNames, layerName);
            if (index >= 0)
            {
                return index;
            }
            if (!userLayers.Contains(layerName))
            {
                userLayers.Add(layerName);
            }
            return 8 + userLayers.IndexOf(layerName);
        }
    }

    internal static class TriggerPhysics
    {
        private static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Clear()
        {
            touching.Clear();
        }

        // Pairs that start to overlap, one of them a trigger, get OnTriggerEnter on both objects.
        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in World.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if ((object)col != null && col.enabled && !col.destroyed)
                    {
                        colliders.Add(col);
                    }
                }
            }
            Bounds[] boxes = new Bounds[colliders.Count];
            Rigidbody[] bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].bounds;
                bodies[i] = colliders[i].attachedRigidbody;
            }
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Overlap is tested on axis-aligned world bounds, not on the shapes, and no
                    // Rigidbody is needed, unlike Unity, which sends trigger messages only when
                    // one of the pair has one.
                    if (!(a.isTrigger || b.isTrigger) || (object)a.gameObject == b.gameObject
                        || ((object)bodies[i] != null && (object)bodies[i] == bodies[j]) || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    (int, int) key = ia < ib ? (ia, ib) : (ib, ia);
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            // Only OnTriggerEnter is sent here; unlike Unity, no OnTriggerStay or OnTriggerExit
            // follows.
            foreach ((Collider a, Collider b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        private static void SendTrigger(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.destroyed && mb.awoken)
                {
                    Messages.Call(mb, "OnTriggerEnter", other);
                }
            }
        }
    }
}
