/*
 * Lets the left and right arrow keys step a camera target through a list of cubes, clamped to the
 * list's bounds, and labels the current cube's name on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class boostsViewer : MonoBehaviour {
    public List<GameObject> cubes;

    public Controllers.CameraController cam;
	
    /// <summary>
    /// Index into cubes. It starts at 0, but the camera target is set only after the first key
    /// press.
    /// </summary>
    private int i = 0;

    void Update()
    {

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            if (i < cubes.Count - 1)
            {
                i++;
                ChangeTarget();
            }
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            if (i > 0)
            {
                i--;
                ChangeTarget();
            }
        }
    }

    public void ChangeTarget()
    {
        cam.target = cubes[i].transform;
        
    }

    void OnGUI()
    {
        GUI.Label(new Rect(100, 100, 300, 100), "effect: " + cubes[i].name);
    }
}
