// Stand-in for Unity's 2D physics: Collider2D/BoxCollider2D boxes, Rigidbody2D, LayerMask and
// Physics2D.Raycast as a point test (no simulation).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Size => Vector2.zero;
        internal bool OverlapPoint(Vector2 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            return Math.Abs(l.x) <= Size.x / 2 && Math.Abs(l.y) <= Size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 Size => size;
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public float rotation { get => transform.rotation.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class LayerMask
    {
        // The project's layers: Unity's built-in ones, then the game's own from 8.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Live", "Object", "Nest" };
        public static int NameToLayer(string layerName) => layerName == "" ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {
        // The enabled collider under the origin point on an active object whose layer is in the mask:
        // the frontmost (smallest z), the last created on a tie. Direction and distance are not used.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            Collider2D best = null;
            foreach (var c in EngineHost.Components)
                if (c is Collider2D col && col.isActiveAndEnabled && (layerMask & (1 << col.gameObject.layer)) != 0
                    && col.OverlapPoint(origin) && (best == null || col.transform.position.z <= best.transform.position.z))
                    best = col;
            return new RaycastHit2D { collider = best };
        }
    }
}
