/*
 * Camera follow. In each LateUpdate it eases its yaw toward the target's yaw and its height toward
 * the target's height plus an offset. It then places itself distance units behind the target along
 * that yaw and looks at the target.
 */
using UnityEngine;
 
[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour {
    
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    
    void LateUpdate () {
        // Early out 
        if (!target)
            return;
          
        float targetRotationAngle = target.eulerAngles.y;
        float targetHeight = target.position.y + height;    
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y; 
        
        // Damping times deltaTime is the lerp fraction. A rotation damping of 3 at 60 fps closes
        // about 5% of the gap each frame.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, targetRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp (currentHeight, targetHeight, heightDamping * Time.deltaTime);
 
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        
        // Position is rebuilt from the target each frame, so only yaw and height are smoothed, not
        // horizontal distance.
        transform.position = target.position; 
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);        
    }
}
