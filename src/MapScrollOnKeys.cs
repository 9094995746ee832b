/*
 * Scrolls the view by ScrollCoef each frame while Up Arrow is held and by its negative for Down
 * Arrow; holding both cancels out.
 */
using UnityEngine;

public class MapScrollOnKeys : MonoBehaviour
{

    public float ScrollCoef;

    public UIScrollView _scrollView;

    void Start()
    {

    }

    void Update()
    {

        float scrollF = 0;


        if (Input.GetKey(KeyCode.UpArrow))
        {
            scrollF += ScrollCoef;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            scrollF -= ScrollCoef;
        }

        _scrollView.Scroll(scrollF);
    }
}
