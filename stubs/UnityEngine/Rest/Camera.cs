// Stand-in for Unity's Camera (UnityEngine): keeps its settings; projections are real maths from its transform and the fixed Screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    // With no camera tagged MainCamera, this falls back to the first active,
                    // enabled camera; Unity's Camera.main returns null in that case.
                    if (first == null) first = c;
                }
                return first;
            }
        }

        int pixelWidth => Math.Max(1, (int)(Screen.width * rect.width));
        int pixelHeight => Math.Max(1, (int)(Screen.height * rect.height));
        float aspect => (float)pixelWidth / pixelHeight;

        // Half extents of the view at distance d in front of the camera.
        Vector2 HalfView(float d)
        {
            float h = orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            Vector2 half = HalfView(p.z);
            if (half.y == 0f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + p.x / half.x / 2f, 0.5f + p.y / half.y / 2f, p.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 half = HalfView(v.z);
            var p = new Vector3((v.x - 0.5f) * 2f * half.x, (v.y - 0.5f) * 2f * half.y, v.z);
            return transform.position + transform.rotation * p;
        }

        Vector3 ViewportToScreenPoint(Vector3 v) =>
            new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);

        Vector3 ScreenToViewportPoint(Vector3 s) =>
            new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);

        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));

        public Vector3 ScreenToWorldPoint(Vector3 screen) => ViewportToWorldPoint(ScreenToViewportPoint(screen));

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 v = ScreenToViewportPoint(screen);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, Vector3.Normalize(dir));
        }
    }
}
