/*
 * On each enable, places the object at a random local position inside the per-axis Min and Max
 * margins.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    public float MinMarginX;
    public float MaxMarginX;
    
    public float MinMarginY;
    public float MaxMarginY;
    
    public float MinMarginZ;
    public float MaxMarginZ;
    
    private void OnEnable() {
        // Random.value lies in 0..1, so Min 2 and Max 6 with a value of 0.5 gives 4.
        gameObject.transform.localPosition = new Vector3(
            Random.value * (MaxMarginX - MinMarginX) + MinMarginX,
            Random.value * (MaxMarginY - MinMarginY) + MinMarginY,
            Random.value * (MaxMarginZ - MinMarginZ) + MinMarginZ
            );
    }
}
