/*
 * Rebuilds a row of card attachments from a list of cards, and shows or hides the row through its
 * Transition.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Transition))]
public class CardAttachmentGroup : MonoBehaviour
{
	[SerializeField]
	private UICardAttachment m_attachmentTypePrefab;

	[SerializeField]
	private Transform m_attachmentTransform;

	private List<UICardAttachment> m_attachments = new List<UICardAttachment>();

	public void Set(List<Card> a_cardList)
	{
		// Set starts from an empty row, so repeated calls replace the row rather than add to it.
		ClearAttachments();
		foreach (Card a_card in a_cardList)
		{
			// The prefab itself acts as the filter, so cards it cannot show never get an instance.
			if (m_attachmentTypePrefab.CanSet(a_card))
			{
				UICardAttachment uICardAttachment = ObjectUtils.Instantiate(m_attachmentTypePrefab, m_attachmentTransform, true);
				uICardAttachment.Set(a_card);
				m_attachments.Add(uICardAttachment);
			}
		}
	}

	public void ClearAttachments()
	{
		if (m_attachments.Count > 0)
		{
			foreach (UICardAttachment attachment in m_attachments)
			{
				ObjectUtils.Destroy(attachment.gameObject);
			}
			m_attachments.Clear();
		}
	}

	public void Show()
	{
		GetComponent<Transition>().SetAutoShow();
	}

	public void Hide()
	{
		GetComponent<Transition>().SetAutoHide(true);
	}
}
