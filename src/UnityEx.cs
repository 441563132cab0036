using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finding components of a kind among a set of components.
/// </summary>
public static class UnityEx
{
    /// <summary>
    /// The components of a set that are of a type, in order.
    /// </summary>
    public static List<T> FindComponents<T>(IEnumerable<Component> a_components) where T : class
    {
        List<T> found = new List<T>();
        foreach (Component component in a_components)
        {
            // Components not of type T give null from as and are skipped. An empty set gives an
            // empty list.
            T t = component as T;
            if (t != null)
                found.Add(t);
        }
        return found;
    }
}
