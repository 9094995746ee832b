// Stand-in for Unity's Bounds (UnityEngine): an axis-aligned box by center and size.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 _center;
        Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 center
        {
            get => _center;
            set => _center = value;
        }

        public Vector3 size
        {
            get => _extents * 2f;
            set => _extents = value * 0.5f;
        }

        /// <summary>
        /// Extents are read-only here, while Unity's Bounds also lets them be set.
        /// </summary>
        public Vector3 extents => _extents;
        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            _extents = (hi - lo) * 0.5f;
            _center = lo + _extents;
        }

        public void Encapsulate(Bounds b)
        {
            Encapsulate(b.min);
            Encapsulate(b.max);
        }
    }
}
