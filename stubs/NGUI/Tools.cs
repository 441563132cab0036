// Stand-in for NGUI's helpers: BetterList (a list with a public size), NGUITools (activity, layers, depth,
// widget colliders), NGUIMath (points between cameras, widget bounds) and RealTime.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : IEnumerable<T>
{
    T[] buffer = new T[0];
    public int size;

    // Compares items for Remove; the default comparer when null.
    public IEqualityComparer<T> comparer;

    public T this[int a_index]
    {
        get { return buffer[a_index]; }
        set { buffer[a_index] = value; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(T a_item)
    {
        Insert(size, a_item);
    }

    /// <summary>
    /// An index below 0 or above size throws here, where NGUI's BetterList appends the item
    /// instead.
    /// </summary>
    public void Insert(int a_index, T a_item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, size * 2));
        System.Array.Copy(buffer, a_index, buffer, a_index + 1, size - a_index);
        buffer[a_index] = a_item;
        ++size;
    }

    public bool Contains(T a_item)
    {
        IEqualityComparer<T> eq = comparer ?? EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (eq.Equals(buffer[i], a_item)) return true;
        }
        return false;
    }

    public bool Remove(T a_item)
    {
        IEqualityComparer<T> eq = comparer ?? EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (eq.Equals(buffer[i], a_item))
            {
                RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An index outside 0..size-1 is not checked here and throws, where NGUI's BetterList ignores
    /// it.
    /// </summary>
    public void RemoveAt(int a_index)
    {
        --size;
        System.Array.Copy(buffer, a_index + 1, buffer, a_index, size - a_index);
        buffer[size] = default(T);
    }

    public void Clear()
    {
        System.Array.Clear(buffer, 0, size);
        size = 0;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject a_go, bool a_state)
    {
        if (a_go != null) a_go.SetActive(a_state);
    }

    public static bool GetActive(GameObject a_go)
    {
        return a_go != null && a_go.activeInHierarchy;
    }

    public static void SetLayer(GameObject a_go, int a_layer)
    {
        a_go.layer = a_layer;
        foreach (Transform child in a_go.transform)
        {
            SetLayer(child.gameObject, a_layer);
        }
    }

    // Gives the object a box collider around its widgets.
    public static BoxCollider AddWidgetCollider(GameObject a_go)
    {
        // A null object throws here, where NGUI's AddWidgetCollider returns null.
        BoxCollider box = a_go.GetComponent<BoxCollider>();
        if (box == null) box = a_go.AddComponent<BoxCollider>();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(a_go.transform, a_go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    // Moves the object's panels in depth by a_adjustment, or, with no panel, its widgets.
    public static int AdjustDepth(GameObject a_go, int a_adjustment)
    {
        // A null object throws here, where NGUI's AdjustDepth returns 0.
        if (a_go.GetComponent<UIPanel>() != null)
        {
            foreach (UIPanel panel in a_go.GetComponentsInChildren<UIPanel>(true)) panel.depth += a_adjustment;
            return 1;
        }
        foreach (UIWidget widget in a_go.GetComponentsInChildren<UIWidget>(true)) widget.depth += a_adjustment;
        return 2;
    }

    // The active children of a_parent in transform order.
    internal static List<Transform> ActiveChildren(Transform a_parent)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in a_parent)
        {
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }
}

public static class NGUIMath
{
    // The point in a_relativeTo's space (world space when null) that a_uiCamera shows where a_worldCamera
    // shows a_worldPos.
    public static Vector3 WorldToLocalPoint(Vector3 a_worldPos, Camera a_worldCamera, Camera a_uiCamera, Transform a_relativeTo)
    {
        Vector3 world = a_uiCamera.ScreenToWorldPoint(a_worldCamera.WorldToScreenPoint(a_worldPos));
        return a_relativeTo != null ? a_relativeTo.InverseTransformPoint(world) : world;
    }

    // Puts a_trans where a_myCamera shows what a_worldCamera shows at a_worldPos.
    public static void OverlayPosition(Transform a_trans, Vector3 a_worldPos, Camera a_worldCamera, Camera a_myCamera)
    {
        Vector3 world = a_myCamera.ScreenToWorldPoint(a_worldCamera.WorldToScreenPoint(a_worldPos));
        Vector3 local = a_trans.parent != null ? a_trans.parent.InverseTransformPoint(world) : world;
        local.z = a_trans.localPosition.z;
        a_trans.localPosition = local;
    }

    // The bounds, in a_relativeTo's space, of the active widgets on a_content and below it.
    internal static Bounds CalculateRelativeWidgetBounds(Transform a_relativeTo, Transform a_content)
    {
        return CalculateRelativeWidgetBounds(a_relativeTo, a_content.GetComponentsInChildren<UIWidget>());
    }

    internal static Bounds CalculateRelativeWidgetBounds(Transform a_relativeTo, params UIWidget[] a_widgets)
    {
        Bounds b = new Bounds();
        bool any = false;
        foreach (UIWidget w in a_widgets)
        {
            for (int corner = 0; corner < 4; ++corner)
            {
                Vector3 local = new Vector3((corner & 1) == 0 ? -0.5f * w.width : 0.5f * w.width, (corner & 2) == 0 ? -0.5f * w.height : 0.5f * w.height, 0f);
                Vector3 p = a_relativeTo.InverseTransformPoint(w.transform.TransformPoint(local));
                if (any) b.Encapsulate(p);
                else b = new Bounds(p, Vector3.zero);
                any = true;
            }
        }
        return b;
    }
}

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
