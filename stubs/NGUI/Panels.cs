// Stand-in for NGUI's panels and what sits on them: UIPanel (depth, alpha, clip region), UIRoot, UIAnchor,
// UIScrollView (moves its content under the panel's clip region) and UIDragScrollView. Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
    public Vector2 clipSoftness;

    [SerializeField] float m_alpha = 1f;

    public override float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }

    // The clip region (centre x, y, size z, w) in the panel's space, moved by the clip offset.
    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    // The height of the view: the clip region's, or the screen's when the panel does not clip.
    public float height
    {
        get { return clipping != UIDrawCall.Clipping.None ? baseClipRegion.w : Screen.height; }
    }

    // Draw calls are never built: nothing to mark, refresh or fill.
    public void SetDirty() { }
    public void Refresh() { }
    public void ForceFillAllDrawCalls() { }

    public bool IsVisible(UIWidget a_widget)
    {
        if (clipping == UIDrawCall.Clipping.None) return true;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, a_widget);
        Vector4 clip = finalClipRegion;
        return b.max.x >= clip.x - clip.z * 0.5f && b.min.x <= clip.x + clip.z * 0.5f
            && b.max.y >= clip.y - clip.w * 0.5f && b.min.y <= clip.y + clip.w * 0.5f;
    }
}

public class UIRoot : MonoBehaviour
{
}

// Keeps its transform on a side of a container widget.
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public GameObject container;
    public Side side = Side.Center;
    public Vector2 relativeOffset;
    public Vector2 pixelOffset;
    public bool runOnlyOnce = true;

    public void Start()
    {
        Update();
    }

    public void Update()
    {
        UIWidget widget = container != null ? container.GetComponent<UIWidget>() : null;
        if (widget == null) return;
        Vector2 size = widget.size;
        float x = (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) ? -0.5f
            : (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) ? 0.5f : 0f;
        float y = (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) ? -0.5f
            : (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) ? 0.5f : 0f;
        Vector3 local = new Vector3((x + relativeOffset.x) * size.x + pixelOffset.x, (y + relativeOffset.y) * size.y + pixelOffset.y, 0f);
        Vector3 world = container.transform.TransformPoint(local);
        world.z = transform.position.z;
        transform.position = world;
        if (runOnlyOnce) enabled = false;
    }
}

// Moves its children under the clip region of the panel on the same object, vertically.
public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;
    public float scrollWheelFactor = 0.2f;

    UIPanel m_panel;

    public UIPanel panel
    {
        get { if (m_panel == null) m_panel = GetComponent<UIPanel>(); return m_panel; }
    }

    // The children's widgets, in this object's space.
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    public bool canMoveVertically
    {
        get { return bounds.size.y > ViewHeight + 0.001f; }
    }

    float ViewHeight
    {
        get { return panel.finalClipRegion.w - panel.clipSoftness.y * 2f; }
    }

    float ViewTop
    {
        get { return panel.finalClipRegion.y + panel.finalClipRegion.w * 0.5f - panel.clipSoftness.y; }
    }

    // Moves the content by a_relative; the clip region stays where it was on screen.
    public void MoveRelative(Vector3 a_relative)
    {
        transform.localPosition += a_relative;
        panel.clipOffset -= new Vector2(a_relative.x, a_relative.y);
        UpdateScrollbars();
    }

    // Puts the top of the content at the top of the clip region.
    public void ResetPosition()
    {
        SetDragAmount(0f);
    }

    // A wheel's delta: up (positive) goes towards the top of the content.
    public void Scroll(float a_delta)
    {
        if (!canMoveVertically) return;
        Bounds b = bounds;
        float amount = (b.max.y - ViewTop) / (b.size.y - ViewHeight);
        SetDragAmount(Mathf.Clamp01(amount - a_delta * scrollWheelFactor));
    }

    // 0 shows the top of the content, 1 its bottom.
    void SetDragAmount(float a_amount)
    {
        Bounds b = bounds;
        float targetTop = b.max.y - a_amount * Mathf.Max(0f, b.size.y - ViewHeight);
        MoveRelative(new Vector3(0f, ViewTop - targetTop, 0f));
    }

    void UpdateScrollbars()
    {
        if (verticalScrollBar == null) return;
        Bounds b = bounds;
        float range = b.size.y - ViewHeight;
        verticalScrollBar.value = range > 0f ? (b.max.y - ViewTop) / range : 0f;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
