/*
 * Spawns UI attachments under one shared parent and lists them so they can be destroyed singly or
 * all at once. The whole group is shown or hidden through the required Transition. Awake must run
 * before Show or Hide, because that is where the Transition is fetched.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Transition))]
public class AttachmentGroup : MonoBehaviour
{
	[SerializeField]
	private Transform m_attachmentTransform;

	private Transition m_transition;

	private List<UIAttachment> m_attachments = new List<UIAttachment>();

	private void Awake()
	{
		m_transition = GetComponent<Transition>();
	}

	public UIAttachment Attach(UIAttachment a_attachmentPrefab, Transform a_attachTarget, Vector3 a_offset)
	{
		// Each call makes a new instance, so the list never holds the same attachment twice.
		UIAttachment uIAttachment = ObjectUtils.Instantiate(a_attachmentPrefab, m_attachmentTransform, true);
		uIAttachment.Set(a_attachTarget, a_offset);
		m_attachments.Add(uIAttachment);
		return uIAttachment;
	}

	public void ClearAttachments()
	{
		if (m_attachments.Count > 0)
		{
			foreach (UIAttachment attachment in m_attachments)
			{
				ObjectUtils.Destroy(attachment.gameObject);
			}
			m_attachments.Clear();
		}
	}

	public void RemoveAttachment(UIAttachment a_attachment)
	{
		// Only attachments this group created are destroyed; anything not in the list is ignored.
		for (int i = 0; i < m_attachments.Count; i++)
		{
			if (m_attachments[i] == a_attachment)
			{
				ObjectUtils.Destroy(a_attachment.gameObject);
				m_attachments.Remove(a_attachment);
				break;
			}
		}
	}

	public void RemoveAttachments(List<UIAttachment> a_attachments)
	{
		foreach (UIAttachment a_attachment in a_attachments)
		{
			RemoveAttachment(a_attachment);
		}
	}

	public void Show()
	{
		m_transition.SetAutoShow();
	}

	public void Hide()
	{
		m_transition.SetAutoHide(true);
	}
}
