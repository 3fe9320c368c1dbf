// Stand-in for the Unity engine (UnityEngine): Camera with a plain screen mapping (one pixel is one
// world unit around the camera's position, the screen's centre on its axis), and Physics.Raycast
// against active BoxColliders (axis-aligned boxes of the object's world scale). Not Unity's source.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collider : Component { }

    /// <summary>An axis-aligned box of its object's world scale around its position.</summary>
    public class BoxCollider : Collider { }

    public static class Physics
    {
        /// <summary>The nearest active BoxCollider that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            float best = maxDistance; bool found = false;
            foreach (var box in EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                if (box.destroyed) continue;
                var e = box.transform.lossyScale / 2;
                if (Hit(ray, box.transform.position, new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)), out float d) && d <= best)
                {
                    best = d; found = true;
                    hitInfo = new RaycastHit { collider = box };
                }
            }
            return found;
        }

        static bool Hit(Ray r, Vector3 c, Vector3 e, out float dist)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { c.x - e.x, c.y - e.y, c.z - e.z }, hi = { c.x + e.x, c.y + e.y, c.z + e.z };
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>A ray along the camera's forward from the point (x - width/2, y - height/2) in the camera's plane.</summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(l.x + Screen.width / 2f, l.y + Screen.height / 2f, l.z);
        }
    }
}
