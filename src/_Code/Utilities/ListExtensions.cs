using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List helpers: finding and removing items by reference (without Unity's equality), shuffling and swapping.
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// The index of the item itself in the list, or -1.
    /// </summary>
    public static int IndexOfRef<T>(this IList<T> a_list, T a_item) where T : class
    {
        for (int i = 0; i < a_list.Count; i++)
        {
            if (ReferenceEquals(a_list[i], a_item))
            {
                return i;
            }
        }
        return -1;
    }

    public static bool ContainsRef<T>(this IList<T> a_list, T a_item) where T : class
    {
        return IndexOfRef(a_list, a_item) >= 0;
    }

    /// <summary>
    /// Removes the item itself from the list; false when it is not there.
    /// </summary>
    public static bool RemoveRef<T>(this IList<T> a_list, T a_item) where T : class
    {
        int index = IndexOfRef(a_list, a_item);
        if (index < 0)
        {
            return false;
        }
        a_list.RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Puts the items in a random order (Fisher-Yates on Unity's random numbers).
    /// </summary>
    public static void Shuffle<T>(this IList<T> a_list)
    {
        for (int i = a_list.Count - 1; i > 0; i--)
        {
            Swap(a_list, i, Random.Range(0, i + 1));
        }
    }

    public static void Swap<T>(this IList<T> a_list, int a_first, int a_second)
    {
        T item = a_list[a_first];
        a_list[a_first] = a_list[a_second];
        a_list[a_second] = item;
    }
}
