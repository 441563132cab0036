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
		if (m_blips == null)
		{
			int num = 0;
			Card cardById = CardManager.Instance.GetCardById(a_cardId);
			EquipmentCard equipmentCard = cardById as EquipmentCard;
			if (equipmentCard != null)
			{
				num = equipmentCard.ArtifactQuantity;
			}
			m_blips = new List<GameObject>();
			int num2 = Mathf.CeilToInt((float)num / 2f);
			bool flag = num % 2 == 0;
			for (int i = 0; i < num; i++)
			{
				GameObject gameObject = m_rightBlipPrefab;
				if (i == num2 - 1 && !flag)
				{
					gameObject = m_centreBlipPrefab;
				}
				else if (i < num2 || (i == num2 - 1 && flag))
				{
					gameObject = m_leftBlipPrefab;
				}
				GameObject gameObject2 = Object.Instantiate(gameObject);
				NGUITools.SetLayer(gameObject2, m_grid.gameObject.layer);
				gameObject2.transform.parent = m_grid.transform;
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.transform.localRotation = Quaternion.identity;
				m_blips.Add(gameObject2);
				if (i == num2 - 1 && flag)
				{
					GameObject gameObject3 = Object.Instantiate(m_centreFillerPrefab);
					NGUITools.SetLayer(gameObject3, m_grid.gameObject.layer);
					gameObject3.transform.parent = m_grid.transform;
					gameObject3.transform.localPosition = Vector3.zero;
					gameObject3.transform.localScale = Vector3.one;
					gameObject3.transform.localRotation = Quaternion.identity;
					m_blips.Add(gameObject3);
				}
			}
			m_grid.repositionNow = true;
		}
		int num3 = 0;
		for (int j = 0; j < m_blips.Count; j++)
		{
			AbilityBlip component = m_blips[j].GetComponent<AbilityBlip>();
			if (component != null)
			{
				if (num3 < a_currentValue)
				{
					component.Show(a_tf: true);
					num3++;
				}
				else
				{
					component.Show(a_tf: false);
				}
			}
		}
	}

	public void Reset()
	{
		if (m_blips != null)
		{
			for (int num = m_blips.Count - 1; num >= 0; num--)
			{
				Object.Destroy(m_blips[num]);
			}
			m_blips = null;
		}
		m_grid.repositionNow = true;
	}
}
