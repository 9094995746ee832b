/*
 * Toggles a task panel by sliding its anchor. Each click starts a coroutine that broadcasts
 * "cubeRenderer" and lerps the pixel offset toward (0, -110) to show or (0, 110) to hide for 0.7
 * s, then flips show. ParamsManager.NeedTimers becomes true before showing and false only after
 * hiding.
 */
using UnityEngine;
using System.Collections;

public class taskButton1 : MonoBehaviour {
    public GameObject taskPanel;  
    public bool show;
    public UIAnchor _anchor;
    Vector2 needAnchor;
    bool needAnim;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (needAnim) {
            // A factor of 7·deltaTime covers about 12% of the remaining distance per frame at 60
            // fps. After roughly 42 frames in 0.7 s, under 1% of the gap remains when needAnim
            // turns off.
            _anchor.pixelOffset = Vector2.Lerp (_anchor.pixelOffset, needAnchor, 7f * Time.deltaTime);
        }
	}
    void OnClick()
    {
        StopCoroutine ("ChangePositions");
        StartCoroutine (ChangePositions());
    }

    IEnumerator ChangePositions()
    {
        if (show == false) 
        { 
            ParamsManager.NeedTimers = true;
            Messenger.Broadcast ("cubeRenderer");
            needAnim = true;
            needAnchor = new Vector2 (0, -110);
            yield return new WaitForSeconds (.7f);
            needAnim = false; 
            show = true;
        }
        else  
        {
            Messenger.Broadcast ("cubeRenderer");
            needAnim = true;
            needAnchor = new Vector2 (0, 110);
            yield return new WaitForSeconds (.7f);
            needAnim = false;
            show = false;
            ParamsManager.NeedTimers = false;
        }
        
}
}
