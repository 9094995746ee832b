/*
 * Drags the map by changing a UIAnchor's pixel offset, with the mouse on desktop platforms or the
 * first touch on mobile ones, and keeps it gliding after release with decaying inertia. Every move
 * is clamped to an X range that mapAlign or GetAliignPos derive from the screen's aspect ratio and
 * to fixed Y limits. mapAlign runs when the "mapAlign" Messenger message arrives. All of Update is
 * skipped while minimapIsSelect is true, which also halts any inertia.
 */
using UnityEngine;
using System.Collections.Generic;

public class mapScrolling : MonoBehaviour
{
    public int RightMaxAnchor;
    public int LeftMaxAnchor;
    public int RightMinAnchor;
    private int LeftDeltaAnchor;
    private int RightDeltaAnchor;
    public int LeftMinAnchor;
    /// <summary>
    /// Y clamping passes maxYanchor as the lower bound and minYanchor as the upper, so maxYanchor
    /// must be the smaller value.
    /// </summary>
    public int minYanchor;
    public int maxYanchor;
    /// <summary>
    /// minXanchor and maxXanchor are overwritten by mapAlign and GetAliignPos; until one of them
    /// runs, the inspector values bound the drag.
    /// </summary>
    public int minXanchor;
    public int maxXanchor;
    private UIAnchor _anchor;
    private Vector2 startPos;
    private Vector2 endPos;
    /// <summary>
    /// Frames counted since the drag started or since it last stood still; release speed is
    /// distance divided by this count.
    /// </summary>
    private int timer;
    private bool mapMooveble = false;
    private bool mapInercia = false;
    public float speedCoef;
    private float speed;
    public float inerciaSpeed;
    private float dX;
    private float dY;
	public string positions = "";
	public List<Vector3> possForMarkers = new List<Vector3>();
    private float screenCoef;
    private Vector3 lastPosition;
    /// <summary>
    /// Share of the inertia speed removed each frame; with 0.1, a speed of 20 pixels per frame
    /// becomes 18, then 16.2.
    /// </summary>
    public float _inerciaCoef;
    private float anchorCoef;
    public bool minimapIsSelect;

    private void Start()
    {
        _anchor = GetComponent<UIAnchor>();
        LevelPointPositionReader.GetLevelPointReader().map = _anchor;
        Messenger.AddListener("mapAlign", mapAlign);
    }

    /// <summary>
    /// Looks up the object named "mapSelect" on each call rather than caching it.
    /// </summary>
    public static mapScrolling GetMapScrolling()
    {
        mapScrolling selectMap = GameObject.Find("mapSelect").GetComponent<mapScrolling>();
        return selectMap;
    }

    public void mapAlign()
    {
        // Each delta is the gap between the magnitudes of the min and max anchors. anchorCoef is 0
        // when width/height equals 1.779, giving the X range LeftMaxAnchor to RightMinAnchor, and
        // reaches 1 at a ratio of 1.5, where positive deltas lower the minimum and raise the
        // maximum by a full delta each; ratios above 1.779 make the coefficient negative and
        // narrow the range.
        LeftDeltaAnchor = Mathf.Abs(LeftMinAnchor) - Mathf.Abs(LeftMaxAnchor);
        RightDeltaAnchor = Mathf.Abs(RightMinAnchor) - Mathf.Abs(RightMaxAnchor);
        screenCoef = (float) Screen.width/(float) Screen.height;
        anchorCoef = (1.779f - screenCoef)/0.27900004f;
        minXanchor = (int) (LeftMaxAnchor - LeftDeltaAnchor*anchorCoef);
        maxXanchor = (int) (RightMinAnchor + RightDeltaAnchor*anchorCoef);
        // The current offset is pulled back inside the recalculated limits at once, so the map is
        // never left past the new edges.
        float sdvigX = _anchor.pixelOffset.x;
        float sdvigY = _anchor.pixelOffset.y;
        sdvigX = Mathf.Clamp(sdvigX, minXanchor, maxXanchor);
        sdvigY = Mathf.Clamp(sdvigY, maxYanchor, minYanchor);
        _anchor.pixelOffset = new Vector2(sdvigX, sdvigY);
    }

    /// <summary>
    /// Same limit calculation as mapAlign, also updating the shared limit fields, but it clamps the
    /// given position and returns it instead of moving the map.
    /// </summary>
    public Vector2 GetAliignPos(Vector2 needPos)
    {
        LeftDeltaAnchor = Mathf.Abs(LeftMinAnchor) - Mathf.Abs(LeftMaxAnchor);
        RightDeltaAnchor = Mathf.Abs(RightMinAnchor) - Mathf.Abs(RightMaxAnchor);
        screenCoef = (float) Screen.width/(float) Screen.height;
        anchorCoef = (1.779f - screenCoef)/0.27900004f;
        minXanchor = (int) (LeftMaxAnchor - LeftDeltaAnchor*anchorCoef);
        maxXanchor = (int) (RightMinAnchor + RightDeltaAnchor*anchorCoef);
        Vector2 finalPos;
        float sdvigX = needPos.x;
        float sdvigY = needPos.y;
        sdvigX = Mathf.Clamp(sdvigX, minXanchor, maxXanchor);
        sdvigY = Mathf.Clamp(sdvigY, maxYanchor, minYanchor);
        finalPos = new Vector2(sdvigX, sdvigY);
        return finalPos;
    }


    private void Update()
    {
		
        if (minimapIsSelect == false)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer||Application.platform ==RuntimePlatform.WP8Player)
            {
                // A touch that begins starts a drag and stops inertia; a touch that ends turns the
                // distance since startPos over the counted frames into per-frame speeds dX and dY
                // and hands over to inertia.
                foreach (var touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        mapMooveble = true;

                        startPos = touch.position;
                        timer = 0;
                        mapInercia = false;
                    }
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        endPos = touch.position;
                        dX = (endPos.x - startPos.x)/timer;
                        dY = (endPos.y - startPos.y)/timer;
                        mapMooveble = false;
                        mapInercia = true;
                    }
                }
            }
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    mapMooveble = true;
                    startPos = Input.mousePosition;
                    timer = 0;
                    mapInercia = false;
                }
            }
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                if (mapMooveble)
                {
                    float sdvigX = _anchor.pixelOffset.x + Input.GetAxis("Mouse X")*speedCoef;
                    float sdvigY = _anchor.pixelOffset.y + Input.GetAxis("Mouse Y")*speedCoef;
                    sdvigX = Mathf.Clamp(sdvigX, minXanchor, maxXanchor);
                    sdvigY = Mathf.Clamp(sdvigY, maxYanchor, minYanchor);
                    _anchor.pixelOffset = new Vector2(sdvigX, sdvigY);
                    timer += 1;
                    // When the mouse did not move this frame, the start point and frame count are
                    // reset, so a fling's speed is measured from the last pause, not from the
                    // press.
                    if ((Input.GetAxis("Mouse X")) == 0 && (Input.GetAxis("Mouse Y") == 0))
                    {
                        startPos = Input.mousePosition;
                        timer = 0;
                    }
                }
            }
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer||Application.platform == RuntimePlatform.WP8Player)
            {
                if (mapMooveble)
                {
                    float sdvigX = _anchor.pixelOffset.x + Input.GetTouch(0).deltaPosition.x*speedCoef;
                    float sdvigY = _anchor.pixelOffset.y + Input.GetTouch(0).deltaPosition.y*speedCoef;
                    sdvigX = Mathf.Clamp(sdvigX, minXanchor, maxXanchor);
                    sdvigY = Mathf.Clamp(sdvigY, maxYanchor, minYanchor);
                    _anchor.pixelOffset = new Vector2(sdvigX, sdvigY);
                    timer += 1;
                    if (Input.GetTouch(0).deltaPosition.x == 0)
                        if (Input.GetTouch(0).deltaPosition.y == 0)
                        {
                            startPos = Input.mousePosition;
                            timer = 0;
                        }
                }
            }
            // Inertia needs at least one counted frame; each frame the speed loses _inerciaCoef of
            // itself before being added to the clamped offset, and it keeps running until a new
            // press.
            if (mapInercia == true && timer > 0)
            {
                dX = dX - _inerciaCoef*dX;
                dY = dY - _inerciaCoef*dY;

                float sdvigX = _anchor.pixelOffset.x + dX;
                float sdvigY = _anchor.pixelOffset.y + dY;
                sdvigX = Mathf.Clamp(sdvigX, minXanchor, maxXanchor);
                sdvigY = Mathf.Clamp(sdvigY, maxYanchor, minYanchor);
                _anchor.pixelOffset = new Vector2(sdvigX, sdvigY);
            }
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    int i = 0;
                    endPos = Input.mousePosition;
                    dX = (endPos.x - startPos.x)/timer;
                    dY = (endPos.y - startPos.y)/timer;
                    mapMooveble = false;
                    mapInercia = true;
                }
            }
        }
    }
    }
