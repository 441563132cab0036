using System;
using UnityEngine;

// Makes floating texts from the prefab of their category.
public class FloatingTextManager : MonoBehaviour
{
	[Serializable]
	public class CategoryPrefab
	{
		public FloatingText.Category Category;
		public FloatingText Prefab;
	}

	public static FloatingTextManager Instance { get; private set; }

	[SerializeField]
	private CategoryPrefab[] m_prefabs = new CategoryPrefab[0];

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	// A text of the category at the position, null when the category has no prefab
	public FloatingText Create(FloatingText.Category a_category, Vector3 a_position, bool a_animate = true)
	{
		for (int i = 0; i < m_prefabs.Length; i++)
		{
			if (m_prefabs[i].Category == a_category && m_prefabs[i].Prefab != null)
			{
				FloatingText text = Instantiate(m_prefabs[i].Prefab, transform);
				text.Begin(a_position, a_animate);
				return text;
			}
		}
		return null;
	}
}
