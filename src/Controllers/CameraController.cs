using System.Collections;
using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// Orbit camera of a level: looks at target from Distance. While ControllEnabled, dragging
    /// turns it around the grid and the wheel or a pinch zooms. GridController sets Distance from
    /// the grid size and calls ZoomToDefault between rounds. Like GridController it stays registered
    /// once its level closes: a tutorial hint closed on the map turns ControllEnabled back on.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        public Transform target;
        public Camera selectedCamera;
        public bool ControllEnabled = true;
        public float Distance = 10f;

        public float DefaultYaw = 0f;
        public float DefaultPitch = 20f;
        public float RotateSpeed = 0.3f;
        public float ZoomSpeed = 0.01f;
        public float MinZoom = 0.5f;
        public float MaxZoom = 1.5f;
        public float MinPitch = -80f;
        public float MaxPitch = 80f;

        private float _yaw;
        private float _pitch;
        private float _zoom = 1f;
        private Vector3 _lastMouse;
        private bool _mouseWasDown;
        private Vector3 _shakeOffset;

        void Awake()
        {
            ObjectsManager.CameraController = this;
            if (selectedCamera == null)
            {
                selectedCamera = GetComponent<Camera>();
            }
            _yaw = DefaultYaw;
            _pitch = DefaultPitch;
        }

        void LateUpdate()
        {
            if (ControllEnabled)
            {
                ReadInput();
            }
            Vector3 center = target != null ? target.position : Vector3.zero;
            Quaternion rotation = Quaternion.Euler(_pitch, _yaw, 0f);
            transform.position = center + rotation * new Vector3(0f, 0f, -Distance * _zoom) + _shakeOffset;
            transform.rotation = rotation;
        }

        private void ReadInput()
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector2 delta = Input.GetTouch(0).deltaPosition;
                    Rotate(delta.x, delta.y);
                }
            }
            else if (Input.touchCount == 2)
            {
                Touch first = Input.GetTouch(0);
                Touch second = Input.GetTouch(1);
                float now = (first.position - second.position).magnitude;
                float before = ((first.position - first.deltaPosition) - (second.position - second.deltaPosition)).magnitude;
                Zoom(before - now);
            }
            else
            {
                // Only a drag turns the camera: the press frame itself never does, so a click on
                // a tile leaves the view where it is.
                bool down = Input.GetMouseButton(0);
                if (down && _mouseWasDown)
                {
                    Vector3 delta = Input.mousePosition - _lastMouse;
                    Rotate(delta.x, delta.y);
                }
                _mouseWasDown = down;
                Zoom(-Input.GetAxis("Mouse ScrollWheel") * 100f);
            }
            _lastMouse = Input.mousePosition;
        }

        private void Rotate(float dx, float dy)
        {
            _yaw += dx * RotateSpeed;
            _pitch = Mathf.Clamp(_pitch - dy * RotateSpeed, MinPitch, MaxPitch);
        }

        private void Zoom(float amount)
        {
            _zoom = Mathf.Clamp(_zoom + amount * ZoomSpeed, MinZoom, MaxZoom);
        }

        /// <summary>
        /// Back to the starting angle and zoom.
        /// </summary>
        public void ZoomToDefault()
        {
            _yaw = DefaultYaw;
            _pitch = DefaultPitch;
            _zoom = 1f;
        }

        /// <summary>
        /// Jitters the camera by a random offset between min and max (scaled down to world units)
        /// for time seconds, fading out.
        /// </summary>
        public void Shake(float min, float max, float time)
        {
            StopCoroutine("ShakeRoutine");
            StartCoroutine("ShakeRoutine", new Vector3(min, max, time));
        }

        private IEnumerator ShakeRoutine(Vector3 args)
        {
            float elapsed = 0f;
            while (elapsed < args.z)
            {
                float fade = 1f - elapsed / args.z;
                _shakeOffset = new Vector3(Random.Range(args.x, args.y), Random.Range(args.x, args.y), 0f) * 0.05f * fade;
                elapsed += Time.deltaTime;
                yield return null;
            }
            _shakeOffset = Vector3.zero;
        }
    }
}
