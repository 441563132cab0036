/*
 * Shows a row of blip objects under an NGUI grid, one per artifact of an equipment card, with some
 * of them switched on. Set builds the row on its first call and only toggles blips on later calls,
 * so showing a different card needs Reset first. Reset destroys the row and asks the grid to lay
 * out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityDisplay : MonoBehaviour
{
	[SerializeField]
	private GameObject m_leftBlipPrefab = null;

	[SerializeField]
	private GameObject m_centreBlipPrefab = null;

	[SerializeField]
	private GameObject m_rightBlipPrefab = null;

	[SerializeField]
	private GameObject m_centreFillerPrefab = null;

	[SerializeField]
	private UIGrid m_grid = null;

	private List<GameObject> m_blips = null;

	public void Set(int a_currentValue, string a_cardId)
	{
		// The row is built only when no list exists; later calls reuse it and ignore a_cardId.
		if (m_blips == null)
		{
			// Cards that are not an EquipmentCard get zero blips, so the row stays empty.
			int quantity = 0;
			Card cardById = CardManager.Instance.GetCardById(a_cardId);
			EquipmentCard equipmentCard = cardById as EquipmentCard;
			if (equipmentCard != null)
			{
				quantity = equipmentCard.ArtifactQuantity;
			}
			m_blips = new List<GameObject>();
			// Example: 3 artifacts give half 2 and the row left, centre, right; 4 give half 2 and
			// the row left, left, filler, right, right.
			int half = Mathf.CeilToInt((float)quantity / 2f);
			bool isEven = quantity % 2 == 0;
			for (int i = 0; i < quantity; i++)
			{
				GameObject prefab = m_rightBlipPrefab;
				if (i == half - 1 && !isEven)
				{
					prefab = m_centreBlipPrefab;
				}
				else if (i < half || (i == half - 1 && isEven))
				{
					prefab = m_leftBlipPrefab;
				}
				GameObject blip = Object.Instantiate(prefab);
				NGUITools.SetLayer(blip, m_grid.gameObject.layer);
				blip.transform.parent = m_grid.transform;
				blip.transform.localPosition = Vector3.zero;
				blip.transform.localScale = Vector3.one;
				blip.transform.localRotation = Quaternion.identity;
				m_blips.Add(blip);
				// For an even count a filler goes after the last left blip, so it sits in the
				// middle of the row.
				if (i == half - 1 && isEven)
				{
					GameObject filler = Object.Instantiate(m_centreFillerPrefab);
					NGUITools.SetLayer(filler, m_grid.gameObject.layer);
					filler.transform.parent = m_grid.transform;
					filler.transform.localPosition = Vector3.zero;
					filler.transform.localScale = Vector3.one;
					filler.transform.localRotation = Quaternion.identity;
					m_blips.Add(filler);
				}
			}
			m_grid.repositionNow = true;
		}
		int shown = 0;
		// Switches on the first a_currentValue objects that have an AbilityBlip, in list order,
		// and switches off the rest; objects without one are skipped and not counted.
		for (int j = 0; j < m_blips.Count; j++)
		{
			AbilityBlip abilityBlip = m_blips[j].GetComponent<AbilityBlip>();
			if (abilityBlip != null)
			{
				if (shown < a_currentValue)
				{
					abilityBlip.Show(a_tf: true);
					shown++;
				}
				else
				{
					abilityBlip.Show(a_tf: false);
				}
			}
		}
	}

	public void Reset()
	{
		if (m_blips != null)
		{
			// Setting the list to null makes the next Set rebuild the row from the card.
			for (int i = m_blips.Count - 1; i >= 0; i--)
			{
				Object.Destroy(m_blips[i]);
			}
			m_blips = null;
		}
		m_grid.repositionNow = true;
	}
}
