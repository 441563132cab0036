using System;
using System.Collections.Generic;
using UnityEngine;

// The bar of filter tabs above the deck builder's card pool: one tab per filter, one active at a time.
// Choosing a tab raises OnFilterSelected; tabs whose filter is empty are marked as such.
public class DeckBuilderFilterBar : MonoBehaviour
{
	private List<DeckBuilderFilter> m_filters = new List<DeckBuilderFilter>();
	private List<bool> m_emptyFilters = new List<bool>();

	public event Action<int> OnFilterSelected;

	public bool AllowInput { get; set; }

	public bool IsEmpty
	{
		get { return m_filters.Count == 0; }
	}

	public void Init(List<DeckBuilderFilter> a_filters)
	{
		m_filters = new List<DeckBuilderFilter>(a_filters);
		// One flag per filter, all false until UpdateFilterAppearance runs.
		m_emptyFilters = new List<bool>(new bool[m_filters.Count]);
	}

	public void SetActiveIndex(int a_index)
	{
		// Out-of-range indices, including -1, are ignored and raise no event.
		if (a_index < 0 || a_index >= m_filters.Count)
		{
			return;
		}

		if (OnFilterSelected != null)
		{
			OnFilterSelected(a_index);
		}
	}

	public void UpdateFilterAppearance(Func<DeckBuilderFilter, bool> a_isFilterEmpty)
	{
		for (int i = 0; i < m_filters.Count; ++i)
		{
			// Relies on Init having sized m_emptyFilters to match m_filters.
			m_emptyFilters[i] = a_isFilterEmpty(m_filters[i]);
		}
	}
}
