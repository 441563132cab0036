using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for creating, destroying and finding objects in the transform hierarchy.
/// </summary>
public static class ObjectUtils
{
    /// <summary>
    /// Compares Unity objects by reference, without Unity's null check.
    /// </summary>
    public class ObjectRefComparer<T> : IEqualityComparer<T> where T : class
    {
        public bool Equals(T a_x, T a_y)
        {
            return ReferenceEquals(a_x, a_y);
        }

        public int GetHashCode(T a_object)
        {
            // The identity hash matches ReferenceEquals above and ignores any overridden hash, so
            // a destroyed object keeps its own entry.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a_object);
        }
    }

    /// <summary>
    /// Whether an object is null, or a Unity object that has been destroyed.
    /// </summary>
    public static bool IsNull(object a_object)
    {
        // Real null is handled first, so the cast below only sees live references.
        if (ReferenceEquals(a_object, null))
            return true;

        Object unityObject = a_object as Object;
        // A destroyed Unity object is a non-null reference that Unity's == treats as null; plain
        // C# objects always give false here.
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }

    /// <summary>
    /// Instantiates a prefab under a parent; with a_resetTransform, its local position, rotation and scale are reset.
    /// </summary>
    public static T Instantiate<T>(this T a_prefab, Transform a_parent, bool a_resetTransform = false) where T : Object
    {
        // false keeps the prefab's local position, rotation and scale relative to the new parent
        // rather than its world pose.
        T instance = Object.Instantiate(a_prefab, a_parent, false);
        if (a_resetTransform)
        {
            // Only components and GameObjects have a transform; other assets are returned without
            // a reset.
            Transform instanceTransform = GetTransform(instance);
            if (instanceTransform != null)
            {
                instanceTransform.localPosition = Vector3.zero;
                instanceTransform.localRotation = Quaternion.identity;
                instanceTransform.localScale = Vector3.one;
            }
        }
        return instance;
    }

    /// <summary>
    /// Instantiates a prefab under a parent at a position and rotation; with a_resetScale, its local scale is reset.
    /// </summary>
    public static T Instantiate<T>(T a_prefab, Transform a_parent, Vector3 a_position, Quaternion a_rotation, bool a_resetScale = false) where T : Object
    {
        // a_position and a_rotation are in world space.
        T instance = Object.Instantiate(a_prefab, a_position, a_rotation, a_parent);
        if (a_resetScale)
        {
            Transform instanceTransform = GetTransform(instance);
            if (instanceTransform != null)
                instanceTransform.localScale = Vector3.one;
        }
        return instance;
    }

    public static void Destroy(this Object a_object)
    {
        // Skips null and already destroyed objects; Unity carries out the destroy at the end of
        // the frame.
        if (a_object != null)
            Object.Destroy(a_object);
    }

    public static void SetParent(this Component a_child, Transform a_parent)
    {
        // false keeps the child's local values, so its world pose follows the new parent.
        a_child.transform.SetParent(a_parent, false);
    }

    /// <summary>
    /// Every object in the hierarchy is set, whatever its old layer, inactive children included.
    /// </summary>
    public static void SetLayerRecursively(GameObject a_gameObject, int a_layer)
    {
        a_gameObject.layer = a_layer;
        foreach (Transform child in a_gameObject.transform)
            SetLayerRecursively(child.gameObject, a_layer);
    }

    /// <summary>
    /// Moves the objects of a hierarchy that are on one layer to another.
    /// </summary>
    public static void SetLayerRecursively(this GameObject a_gameObject, int a_fromLayer, int a_toLayer)
    {
        // Only objects already on a_fromLayer move, but children are visited even when their
        // parent does not match.
        if (a_gameObject.layer == a_fromLayer)
            a_gameObject.layer = a_toLayer;
        foreach (Transform child in a_gameObject.transform)
            SetLayerRecursively(child.gameObject, a_fromLayer, a_toLayer);
    }

    /// <summary>
    /// The components of a type on the direct children of a transform, in order.
    /// </summary>
    public static List<T> GetChildren<T>(this Transform a_transform)
    {
        List<T> children = new List<T>();
        foreach (Transform child in a_transform)
            children.AddRange(child.GetComponents<T>());
        return children;
    }

    /// <summary>
    /// The components of a type on a transform and everything beneath it, inactive ones included.
    /// </summary>
    public static IEnumerable<T> GetChildrenRecursive<T>(this Transform a_transform)
    {
        // Includes the components on a_transform itself.
        return a_transform.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// The first component of a type on a direct child of a transform.
    /// </summary>
    public static T GetChild<T>(this Transform a_transform) where T : class
    {
        foreach (Transform child in a_transform)
        {
            T component = child.GetComponent<T>();
            // IsNull rather than == because T may be an interface, where == compares references
            // and misses Unity's null.
            if (!IsNull(component))
                return component;
        }
        return null;
    }

    /// <summary>
    /// The first component of a type on a transform or above it.
    /// </summary>
    public static T GetParent<T>(this Transform a_transform) where T : class
    {
        // Starts at a_transform itself, so its own component wins over any parent's.
        for (Transform current = a_transform; current != null; current = current.parent)
        {
            T component = current.GetComponent<T>();
            if (!IsNull(component))
                return component;
        }
        return null;
    }

    /// <summary>
    /// Whether a transform is another one or stands above it, so that the other belongs to it.
    /// </summary>
    public static bool HasParent(this Transform a_transform, Transform a_child)
    {
        // Walks up from a_child, so the result is also true when both are the same transform.
        for (Transform current = a_child; current != null; current = current.parent)
        {
            if (current == a_transform)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The first transform of a name beneath a transform, searching depth first.
    /// </summary>
    public static Transform FindChild(Transform a_transform, string a_name)
    {
        // A child's descendants are searched before its later siblings; a_transform itself is
        // never matched.
        foreach (Transform child in a_transform)
        {
            if (child.name == a_name)
                return child;

            Transform found = FindChild(child, a_name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Null for objects that are neither a component nor a GameObject.
    /// </summary>
    private static Transform GetTransform(Object a_object)
    {
        Component component = a_object as Component;
        if (component != null)
            return component.transform;

        GameObject gameObject = a_object as GameObject;
        return gameObject != null ? gameObject.transform : null;
    }
}
