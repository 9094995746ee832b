/*
 * Each LateUpdate points the object's forward axis away from the main camera; with ShiftToCamera
 * it first returns to its starting local position, so the pull toward the camera never piles up
 * across frames.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public bool ShiftToCamera;
    
    private Transform _camera;
    private Vector3 _startLocalPosition;
    
    private void Start() {
        _camera = Camera.main.transform;

        _startLocalPosition = transform.localPosition;
    }
    
    private void LateUpdate () {
        if (ShiftToCamera) {
            transform.localPosition = _startLocalPosition;
        }
        
        transform.forward = transform.position - _camera.position;

        if (!ShiftToCamera) {
            return;
        }
        
        var dir = _camera.position - transform.position;
        // Half the distance, capped at 100: at 40 units away the object moves 20 closer.
        var dist = Mathf.Min (dir.magnitude/2, 100f);
        
        transform.position -= dist * transform.forward;
    }
}
