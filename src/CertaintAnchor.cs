/*
 * Picks a sprite size and anchor offsets for the current screen aspect ratio at Start. It takes
 * the entry in proportions closest to Screen.width/Screen.height and applies the entries at the
 * same index in sizes, anchors and minimapYAnchors. Those arrays must therefore be at least as
 * long as proportions.
 */
using UnityEngine;

public class CertaintAnchor : MonoBehaviour {

    private UIAnchor _anchor;

    private UISprite _sprite;
    public Vector2[] anchors;
    public Vector2[] sizes;
    public float[] proportions;
    public int[] minimapYAnchors;
    public UIAnchor _MiniMapAnchor;
    void Start()
    {
        _sprite = GetComponent<UISprite>();
        float width = _sprite.width;
        float height = _sprite.height;
        float myScreenProportions = ((float)Screen.width) / ((float)Screen.height);
        // Only candidates within 1.0 of the screen ratio count. If none does, the sprite keeps its
        // own size and the offset becomes (0,0).
        float minDifference = 1f;
        Vector2 anchor = new Vector2();
        for (int i = 0; i < proportions.Length; i++)
        {
            float reference = proportions[i];
            float currentDifference = Mathf.Abs(reference - myScreenProportions);
            // With strict less-than, the earlier of two equally close candidates wins. For a 16:9
            // screen (1.78) and candidates 1.33 and 1.5, the differences are 0.44 and 0.28, so
            // index 1 is used.
            if (currentDifference < minDifference)
            {
                width = sizes[i].x;
                height = sizes[i].y;
                anchor = new Vector2(anchors[i].x, anchors[i].y);
                _MiniMapAnchor.pixelOffset = new Vector2(_MiniMapAnchor.pixelOffset.x, (float) minimapYAnchors[i]);
                minDifference = currentDifference;
            }
        }
        _anchor = GetComponent<UIAnchor>();
        // The side is set to Right before the chosen offset is applied.
        _anchor.side = UIAnchor.Side.Right;
        _sprite.width = (int)width;
        _sprite.height = (int)height;
        _anchor.pixelOffset = new Vector2(anchor.x, anchor.y);
    }
    private void Update()
    {
        
    }
}
