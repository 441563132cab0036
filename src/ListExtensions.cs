using System.Collections.Generic;
using UnityEngine;

// List helpers. The ...Ref forms find an item by reference, not by Equals: a destroyed Unity object equals null,
// so a list of cards must be searched for the very object.
public static class ListExtensions
{
	public static int IndexOfRef<T>(this List<T> a_list, T a_item) where T : class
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

	public static bool ContainsRef<T>(this List<T> a_list, T a_item) where T : class
	{
		return a_list.IndexOfRef(a_item) >= 0;
	}

	public static bool RemoveRef<T>(this List<T> a_list, T a_item) where T : class
	{
		int index = a_list.IndexOfRef(a_item);
		if (index < 0)
		{
			return false;
		}
		a_list.RemoveAt(index);
		return true;
	}

	public static void Swap<T>(this List<T> a_list, int a_indexA, int a_indexB)
	{
		T item = a_list[a_indexA];
		a_list[a_indexA] = a_list[a_indexB];
		a_list[a_indexB] = item;
	}

	// Shuffles in place with the engine's Random (Fisher-Yates).
	public static void Shuffle<T>(this List<T> a_list)
	{
		for (int i = a_list.Count - 1; i > 0; i--)
		{
			// The int Random.Range excludes its top, so i + 1 lets an item stay in place and every
			// order is equally likely.
			a_list.Swap(i, Random.Range(0, i + 1));
		}
	}

	/// <summary>
	/// Runs over size, the used items, not the backing buffer.
	/// </summary>
	public static void Shuffle<T>(this BetterList<T> a_list)
	{
		for (int i = a_list.size - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = a_list[i];
			a_list[i] = a_list[j];
			a_list[j] = item;
		}
	}
}
