/*
 * Spins the object about one local axis each frame at a fixed or randomly chosen speed in degrees
 * per second, building the rotation from stored Euler angles.
 */
using System;
using UnityEngine;

public class ObjectRotator : MonoBehaviour {
    public RotateAxis Axis = RotateAxis.Z;
    public float AngularVelocity;
    public bool RandomDirection = true;
    public float MaxAngularVelocity = 360;
    public float MinAngularVelocity = -360;
    
    protected float _RandomVelocity;
    protected Vector3 currentAngles = Vector3.zero;

    public enum RotateAxis {X,Y,Z};

    void OnEnable() {
        if (RandomDirection) {
            // A new random speed is drawn on every enable, by default between -360 and 360.
            _RandomVelocity = UnityEngine.Random.Range(MinAngularVelocity, MaxAngularVelocity);
        }
        currentAngles = gameObject.transform.localRotation.eulerAngles;
    }

    void Update() {
       
        var angle = RandomDirection ? _RandomVelocity*Time.deltaTime : AngularVelocity*Time.deltaTime;
        switch (Axis) {
            case RotateAxis.Z:
                // C# % keeps the sign of the left operand, so the angle stays between -360 and
                // 360: 350 plus 20 gives 10.
                currentAngles.z = (currentAngles.z + angle)%360;
                break;
            
            case RotateAxis.Y:
                currentAngles.y = (currentAngles.y + angle)%360;
                break;
            
            case RotateAxis.X:
                currentAngles.x = (currentAngles.x + angle)%360;
                break;
        }
        gameObject.transform.localRotation = Quaternion.Euler(currentAngles);
    }
}
