/*
 * Builds a vertical helix of points around this object's position. BuildSpiral first samples a
 * circle in the XZ plane into _CirclePoss, then stacks FullCircles copies of it, lifting each
 * successive point by _SpiralGap in Y. CalculateSpiral reads the _CirclePoss field, so the circle
 * must be computed before it. The first spiral point becomes needCubePosition.
 * CalculatePointForConnectObject uses the finished spiral to find a point opposite a given
 * position.
 */
using System.Collections.Generic;
using UnityEngine; 

public class Build3dSpiral : MonoBehaviour
{
    public Vector2 centerOfCircle;
    public float _Radius;
    public float _CircleGap;
    public float _SpiralGap;
    public float _SpiralLenghtForOneCircle;
    public int FullCircles;

    private bool needTranslateCube = false;
    private Vector3 needCubePosition;
    private int cubePosIterator = 0;

    private List<Vector2> CircleForCube;

    private Vector3 temp;
    private List<Vector2> traectoryForConnectedToSpiral;

    private List<Vector2> _CirclePoss = new List<Vector2>();
    private List<Vector3> _SpiralPoss = new List<Vector3>();

    void Start()
    {  
    }

    public void BuildSpiral()
    {
        centerOfCircle = (Vector2)transform.position;

        _CirclePoss = CalculateCircle(centerOfCircle, _Radius, _CircleGap);
        _SpiralPoss = CalculateSpiral(0.1f, 0.1f, 1);

        needCubePosition = _SpiralPoss[0];
    }

    private Vector3 CalculateTraectoryForConnectedToSpiral(Vector3 cubePos, Vector3 needPos, float gap)
    {
         
        return new Vector3();
    }

    private List<Vector3> CalculateSpiral(float gap, float length, int NCircles)
    {
        List<Vector3> _SpiralPoss = new List<Vector3>();
        int y = 0;

        for (int i = 0; i < FullCircles; i++)
        {
            foreach (var a in _CirclePoss)
            {
                // y keeps counting across circles, so height rises continuously; with 10 points
                // per circle, the second circle starts at 10 * _SpiralGap.
                _SpiralPoss.Add(new Vector3(a.x, y * _SpiralGap, a.y)); 
                y++;
            }
        }

        return _SpiralPoss;
    }

    private List<Vector2> CalculateCircle(Vector2 center, float Radius, float gap)
    {
        List<Vector2> _CirclePoss = new List<Vector2>();

        // Number of gap steps across the diameter: with radius 1 and gap 0.5 this is 4, giving 5
        // points from center.y - 1 to center.y + 1.
        int nPointsByHorisontal = (int)((Radius * 2) / gap);

        float temp = center.y - Radius;
        //up half of circle
        for (int i = 0; i <= nPointsByHorisontal; i++)
        { 
            float x;

            float z = temp + i * gap;  
            // Solves the circle equation for the right-hand x at this z.
            x = Mathf.Sqrt(Radius * Radius - Mathf.Pow(z - center.y, 2)) + center.x;

            _CirclePoss.Add(new Vector2(x, z));
        }

        List<Vector2> temp2 = new List<Vector2>();

        //down half of circle
        for (int i = nPointsByHorisontal; i >= 0; i--)
        { 
            float x2;
             
            float z2 = _CirclePoss[i].y;  
            // Mirrors each point across center.x while walking back down, so each circle closes
            // into a loop of 2 * (n + 1) points.
            x2 = 2 * center.x - _CirclePoss[i].x;

            temp2.Add(new Vector2(x2, z2)); 
        } 
         
        _CirclePoss.AddRange(temp2);

        return _CirclePoss;
    }

    private Vector3 CalculatePointForConnectObject(Vector3 objectPos)
    {
        Vector3 temp = new Vector3();

        float minGoTo1Point = 9000; 

        foreach (var a in _SpiralPoss)
        {
            if (Vector3.Distance(objectPos, a) < minGoTo1Point)
            {
                minGoTo1Point = Vector3.Distance(objectPos, a); 

                // p1 is the axis point at the nearest spiral point's height; temp becomes that
                // point reflected through the axis.
                Vector3 p1 = new Vector3(centerOfCircle.x, a.y, centerOfCircle.y);  

                Vector3 dirToPoint = a - p1;  

                temp = p1 - dirToPoint;
            }
        }

        // Snaps the reflected point to the nearest spiral point within distance 4; if none is
        // closer, the reflection itself is returned.
        float temp2 = 4;

        foreach (var a in _SpiralPoss)
        {
            if (Vector3.Distance(temp, a) < temp2)
            {
                temp2 = Vector3.Distance(temp, a); 

                temp = a; 
            }
        }

        return temp;
    }

    private void FixedUpdate()
    {
    }

    void Update()
    {
    }
}
