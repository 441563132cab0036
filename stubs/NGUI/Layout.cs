// Stand-in for NGUI's UIGrid (children in cells of a fixed size) and UITable (children by the size of their
// widgets): both set their active children's local positions, in transform order, on Start, on Reposition()
// and on the next update after repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = NGUITools.ActiveChildren(transform);
        for (int i = 0; i < children.Count; ++i)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            int x = arrangement == Arrangement.Horizontal ? cell : line;
            int y = arrangement == Arrangement.Horizontal ? line : cell;
            Vector3 pos = children[i].localPosition;
            children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, pos.z);
        }
    }
}

// Rows of `columns` children (one row of all of them when 0), downwards, each column as wide and each row
// as tall as its largest child, `padding` around every child.
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;
    public bool repositionNow;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = NGUITools.ActiveChildren(transform);
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        Bounds[] bounds = new Bounds[children.Count];
        float[] widths = new float[cols];
        float[] heights = new float[(children.Count + cols - 1) / cols];
        for (int i = 0; i < children.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
            widths[i % cols] = Mathf.Max(widths[i % cols], bounds[i].size.x);
            heights[i / cols] = Mathf.Max(heights[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int row = 0; row < heights.Length; ++row)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < children.Count; ++col)
            {
                int i = row * cols + col;
                Vector3 pos = children[i].localPosition;
                children[i].localPosition = new Vector3(x + padding.x - bounds[i].min.x, y - padding.y - bounds[i].max.y, pos.z);
                x += widths[col] + padding.x * 2f;
            }
            y -= heights[row] + padding.y * 2f;
        }
    }
}
