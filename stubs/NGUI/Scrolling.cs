// Stand-in for NGUI's UIScrollView, UIDragScrollView, UIDraggableCamera, UIDragCamera, UIGrid and SpringPanel.
using UnityEngine;

// Dragging and wheel scrolling are input/drawing only: Scroll keeps no state.
public class UIScrollView : MonoBehaviour
{
    public void Scroll(float delta)
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }

    public void OnScroll(float delta)
    {
        if (scrollView != null && enabled)
        {
            scrollView.Scroll(delta);
        }
    }
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera { get; set; }
}

// Lays its active children out in cells, row after row, in child order.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    protected void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            x++;
            if (maxPerLine > 0 && x >= maxPerLine)
            {
                x = 0;
                y++;
            }
        }
    }
}

// Moves its object's local position to a target over the frames, easing out; a panel's clip offset follows.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        float dt = Time.unscaledDeltaTime;
        Vector3 before = transform.localPosition;
        // Each millisecond covers strength/1000 of the remaining distance.
        float t = 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), dt * 1000f);
        Vector3 after = Vector3.Lerp(before, target, t);
        bool done = (target - after).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
    }
}
