/*
 * Measures vertical swipe speed on a minimap from alternating press calls: odd-numbered calls mark
 * a press, record the mouse position and start timing, and even-numbered calls work out speed in
 * pixels per second.
 */
using UnityEngine;

public class miniMapScrollingOnTouch : MonoBehaviour
{
    private Vector2 startPos;
    private Vector2 endPos;
    private float dX;
    private float dY;
    private float timer;
    private bool mapMooveble=false;
    public Camera _cam;
    private BoxCollider _collider;
    private minimapScrollButton _scrollButton;
    private int pressCounter=0;
    public bool isPressed;

    private void Start()
    {
        _collider = GetComponent<BoxCollider>();
    }

    void OnPress()
    {
        pressCounter++;
        if (pressCounter%2==0)
        {
            endPos = Input.mousePosition;
            dX = (endPos.x - startPos.x) / timer;
            dY = (endPos.y - startPos.y) / timer;
            // A vertical speed above 12 pixels per second stops the timer; slower releases leave
            // it running until the next press resets it.
            if(Mathf.Abs(dY)>12f)
                    mapMooveble = false;
        }
        else
        {
            timer = 0;
            mapMooveble = true;
            startPos = Input.mousePosition;
        }
    }

    private void Update()
    {
        if (mapMooveble)
        {
            timer = timer + Time.deltaTime;
        }
    }
}
