/*
 * Slides a panel anchor between two heights and resizes a collider to match. ChangePositions works
 * out the direction from the current offset, lerps toward the target for 0.7 seconds while
 * needAnim is set, then sets the collider. Start, clicks and StartAnim all run it, but clicks and
 * StartAnim only when no slide is in progress.
 */
using UnityEngine;
using System.Collections;

public class minimapScrollButton : MonoBehaviour
{
    public UIAnchor _anchor;
    public GameObject mapPanel;
    public bool show;
    private Vector2 needAnchor;
    private bool needAnim;
    private BoxCollider _collider;

    // Use this for initialization
    private void Start()
    {
        show = true;
        StartCoroutine(ChangePositions());
    }

    private void Update()
    {
        if (needAnim)
        {
            _anchor.pixelOffset = Vector2.Lerp(_anchor.pixelOffset, needAnchor, 16f*Time.deltaTime);
        }
    }

    private IEnumerator ChangePositions()
    {
        if(_collider==null)
        {
            _collider = GameObject.Find("scrollCollider").GetComponent<BoxCollider>();
        }
        if (_anchor==null)
        {
            _anchor = GameObject.Find("friendsBar").GetComponent<UIAnchor>();
        }
        // The panel counts as high when its Y offset is above 392.5, the midpoint of 225 and 560:
        // from 890 it slides to 360, otherwise to 890, and show ends up the opposite of the value
        // decided here.
        if ((560 - _anchor.pixelOffset.y) < (_anchor.pixelOffset.y - 225))
        {
            show = false;
        }
        else
        {
            show = true;
        }
        if (!show)
        {
            needAnim = true;
            needAnchor = new Vector2(-130, 360);
            yield return new WaitForSeconds(0.7f);
            needAnim = false;
            show = true;
        }
        else
        {
            needAnim = true;
            needAnchor = new Vector2(-130, 890);
            yield return new WaitForSeconds(0.7f);
            needAnim = false;
            show = false;
        }
        if (!show)
        {
            _collider.center = new Vector3(15, -260, 0);
            _collider.size = new Vector3(250, 50, 0);
        }
        else
        {
            _collider.center = new Vector3(15, 0, 0);
            _collider.size = new Vector3(250, 560, 0);
        }
    }

    public void StartAnim(int a)
    {
        // A negative value slides only when show is false, a positive one only when show is true.
        if ((a < 0) && (show == false) && (needAnim == false))
        {
            StartCoroutine(ChangePositions());
        }
        if ((a > 0) && (show == true) && (needAnim == false))
        {
            StartCoroutine(ChangePositions());
        }
    }

    private void OnClick()
    {
        if (!needAnim)
        {
            StartCoroutine(ChangePositions());
        }
    }
}
