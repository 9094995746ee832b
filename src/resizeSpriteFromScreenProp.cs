/*
 * Awake sets the UITexture width between minWidth and maxWidth from the screen aspect, keeps the
 * texture's original aspect for the height, and moves the anchor down by half the new height.
 * Start then hands this texture to the AnchorSize on the friendsBar object and triggers its
 * resize.
 */
using UnityEngine;

public class resizeSpriteFromScreenProp : MonoBehaviour
{
    public Vector2 defaultTextureSize;
    public Vector2 needTextureSize;

    public int minWidth;
    public int maxWidth;
    public float deltaTextureWidth;

    public float screenCoef;
    public float HeightCoef;
    public float screenPropCoef;

    void Awake()
    {
        UIAnchor anchor = GetComponent<UIAnchor>();

        defaultTextureSize = new Vector2(gameObject.GetComponent<UITexture>().width, gameObject.GetComponent<UITexture>().height);

        HeightCoef = defaultTextureSize.x / defaultTextureSize.y;

        deltaTextureWidth = maxWidth - minWidth;

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        screenCoef = screenWidth / screenHeight;

        // An aspect of 1.779 gives 0 here and maxWidth below, and an aspect of about 1.333 gives 1
        // and minWidth; aspects outside that range push the width past the bounds.
        screenPropCoef = (1.779f-screenCoef) / 0.4460001f;



        // Width is minWidth + delta × (1 - screenPropCoef), and height is width divided by the
        // original aspect. For example, with min 400, max 600 and an aspect of 1.556, the
        // coefficient is 0.5 and the width is 500.
        needTextureSize = new Vector2(minWidth + (deltaTextureWidth - (deltaTextureWidth * screenPropCoef)), (minWidth + (deltaTextureWidth - (deltaTextureWidth * screenPropCoef))) / HeightCoef);

        gameObject.GetComponent<UITexture>().width = (int)needTextureSize.x;
        gameObject.GetComponent<UITexture>().height = (int)needTextureSize.y;

        // Only the y offset changes; x is kept.
        anchor.pixelOffset = new Vector2(anchor.pixelOffset.x, -needTextureSize.y / 2);



    }

    // Use this for initialization
    void Start()
    {
        // An object named friendsBar with AnchorSize must exist; its container is set before
        // StartResize runs.
        GameObject.Find("friendsBar").GetComponent<AnchorSize>().container = GetComponent<UITexture>();
        GameObject.Find("friendsBar").GetComponent<AnchorSize>().StartResize();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
