using UnityEngine;

/// <summary>
/// Sizes this widget to the width of container (the friends bar follows the resized map frame).
/// </summary>
public class AnchorSize : MonoBehaviour
{
    public UITexture container;

    public void StartResize()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null || container == null)
        {
            return;
        }
        widget.width = container.width;
    }
}
