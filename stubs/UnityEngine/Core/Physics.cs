// Stand-in for Unity's Physics, Ray, RaycastHit, Collider and BoxCollider (UnityEngine): a raycast hits the object just clicked.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class Physics
    {

        /// <summary>
        /// The ray and maxDistance are ignored here: the hit is the clicked object's first enabled
        /// collider, at its transform position, not a geometric cast as in Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            GameObject target = Input.clickTarget;
            if (target == null || !target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0) return false;
            Collider col = null;
            foreach (Collider c in target.GetComponents<Collider>())
                if (c.enabled) { col = c; break; }
            if (col == null) return false;
            Vector3 p = target.transform.position;
            hitInfo = new RaycastHit { collider = col, point = p, normal = -ray.direction, distance = Vector3.Distance(ray.origin, p) };
            return true;
        }
    }
}
