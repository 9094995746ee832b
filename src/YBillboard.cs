/*
 * Each frame faces the object away from the main camera, turning it only about the vertical axis.
 */
using UnityEngine;

public class YBillboard : MonoBehaviour
{
    private Transform _camera;
    
    private void Start() {
        _camera = Camera.main.transform;
    }
    
    private void Update () {
        var v = transform.position - _camera.position;
        v.y = 0;
        transform.forward = v;
    }
}
