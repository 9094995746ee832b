/*
 * Makes an arrow bob back and forth between its starting local position and needPosForAnim with a
 * looping iTween ping-pong move. Every frame it also turns to face the camera selected by the
 * camera controller.
 */
using System.Collections;
using UnityEngine;

public class CubeArrow : MonoBehaviour {

    public Vector3 needPosForAnim;

    public float time;

    private Camera gameCamera;

    // Use this for initialization
    void Start ()
    {
        gameCamera = ObjectsManager.CameraController.selectedCamera;

        var param = new Hashtable();
        param.Add("position", needPosForAnim);
        param.Add("islocal", true);
        param.Add("time", time);
        param.Add("looptype", iTween.LoopType.pingPong);

        iTween.MoveTo(gameObject, param);
    }
	
	// Update is called once per frame
	void Update () {
        // The forward axis is set opposite to the camera's forward axis, so the object's front
        // faces the camera. Passing the camera's up vector keeps it upright on screen like a
        // billboard.
        transform.rotation = Quaternion.LookRotation(-gameCamera.transform.forward, gameCamera.transform.up);
    }
}
