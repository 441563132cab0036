using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The props of the current challenge on the card table (Challenge.ChallengeSetup.CardTableProps), made when the
/// challenge is set up or its run is loaded; those of the previous challenge are removed.
/// </summary>
public class CardTableChallengeProps : MonoBehaviour
{
	private static CardTableChallengeProps m_instance = null;

	private List<GameObject> m_props = new List<GameObject>();

	public static CardTableChallengeProps Instance { get { return m_instance; } }

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public void CreateProps()
	{
		// Old props are destroyed and the list emptied first, so repeated calls never stack props
		// from earlier challenges.
		foreach (GameObject prop in m_props)
		{
			ObjectUtils.Destroy(prop);
		}
		m_props.Clear();

		GameObject[] prefabs = Challenge.Instance != null ? Challenge.Instance.ChallengeSetup.CardTableProps : null;
		if (prefabs == null)
		{
			return;
		}

		foreach (GameObject prefab in prefabs)
		{
			// Null entries in the prefab array are skipped, so m_props holds only real instances.
			if (prefab != null)
			{
				m_props.Add(ObjectUtils.Instantiate(prefab, transform));
			}
		}
	}
}
