/*
 * Swaps four groups of default renderers (body, head, helm, hood) for replacement objects. Setting
 * a replacement hides the group's renderers, moves the replacement under the group's Parent, moves
 * the renderers to where the replacement was, and copies the Parent's layer onto the replacement.
 * Clearing moves the renderers under the replacement's current parent, reactivates them, and sends
 * the replacement back to its original container. One field per group holds the current
 * replacement, and Clear matches against these fields to decide which slot to empty.
 */
using System;
using UnityEngine;

public class PlayerSkin : MonoBehaviour 
{
	/// <summary>
	/// Parent is where a replacement gets attached; Renderers are the default pieces that are
	/// hidden and reparented while a replacement is in place.
	/// </summary>
	[Serializable]
	public class SkinGroup
	{
		public Transform Parent;
		public Renderer[] Renderers;
	}

    [SerializeField]
    private SkinGroup m_body;

    [SerializeField]
    private SkinGroup m_head;

    [SerializeField]
    private SkinGroup m_helm;

    [SerializeField]
    private SkinGroup m_hood;

	private PlayerSkinReplacement m_bodyReplacement;
    private PlayerSkinReplacement m_headReplacement;
    private PlayerSkinReplacement m_helmReplacement;
    private PlayerSkinReplacement m_hoodReplacement;

    public SkinGroup BodySkinGroup{ get { return m_body; } }
    public SkinGroup HeadSkinGroup { get { return m_head; } }
    public SkinGroup HelmSkinGroup { get { return m_helm; } }
    public SkinGroup HoodSkinGroup { get { return m_hood; } }

	public void SetBodyReplacement(PlayerSkinReplacement a_replacement)
	{
		SetReplacement(m_body, a_replacement);
		m_bodyReplacement = a_replacement;
	}	

	public void SetHeadReplacement(PlayerSkinReplacement a_replacement)
	{
		// Only the head setter undoes the previous replacement first, restoring its renderers and
		// sending it back to its container before the new one takes over.
		if(m_headReplacement != null)
		{
			ClearReplacement(m_head, m_headReplacement);
		}

		SetReplacement(m_head, a_replacement);
		m_headReplacement = a_replacement;
	}

	public void SetHelmReplacement(PlayerSkinReplacement a_replacement)
	{
		SetReplacement(m_helm, a_replacement);
		m_helmReplacement = a_replacement;

		PlayerHairOcclusion occlusion = GetComponentInChildren<PlayerHairOcclusion>();
		if (occlusion != null)
		{
			// Occlusion becomes 0 when a head replacement is set and 1 otherwise; the helm
			// replacement passed in does not affect the value.
			occlusion.SetOcclusion(m_headReplacement != null ? 0.0f : 1.0f);
		}
	}

    public void SetHoodReplacement(PlayerSkinReplacement a_replacement)
    {
        SetReplacement(m_hood, a_replacement);
        m_hoodReplacement = a_replacement;
    }

	/// <summary>
	/// Does nothing for a null replacement or for one that is held in none of the four slots. Slots
	/// are checked in the order body, head, helm, hood. The skin group that is restored is the one
	/// passed in; it is not looked up from the matched slot.
	/// </summary>
	public void Clear(SkinGroup a_skinGroup, PlayerSkinReplacement a_currentReplacement)
	{
		if(a_currentReplacement == null)
		{
			return;
		}

		bool clear = false;

		if(a_currentReplacement == m_bodyReplacement)
		{
			clear = true;
			m_bodyReplacement = null;
		}
		else if(a_currentReplacement == m_headReplacement)
		{
			clear = true;
			m_headReplacement = null;
		}
		else if(a_currentReplacement == m_helmReplacement)
		{
			clear = true;
			m_helmReplacement = null;
		}
        else if(a_currentReplacement == m_hoodReplacement)
        {
            clear = true;
            m_hoodReplacement = null;
        }

		if(clear)
		{
			ClearReplacement(a_skinGroup, a_currentReplacement);
		}
	}

	private static void ClearReplacement(SkinGroup a_skinGroup, PlayerSkinReplacement a_currentReplacement)
	{
		Transform replacementTransform = a_currentReplacement.transform;
		Transform replacementTransformParent = replacementTransform.parent;
		
		// After SetReplacement, the replacement's parent is the group's Parent, so the renderers
		// end up back under it.
		foreach (var renderer in a_skinGroup.Renderers)
		{
			renderer.transform.parent = replacementTransformParent;
		}

		foreach(var renderer in a_skinGroup.Renderers)
		{
			renderer.gameObject.SetActive(true);
		}

		// ResetReplacement moves the replacement back to the container it recorded in its Start.
		a_currentReplacement.ResetReplacement();
	}

	private static void SetReplacement(SkinGroup a_skinGroup, PlayerSkinReplacement a_replacement)
	{
		foreach (var renderer in a_skinGroup.Renderers)
		{
			renderer.gameObject.SetActive(false);
		}
		
		// The old parent is read before the replacement is moved, so the renderers can take the
		// replacement's former place in the hierarchy.
		Transform replacementTransform = a_replacement.transform;
		Transform replacementTransformParent = replacementTransform.parent;
	
		replacementTransform.parent = a_skinGroup.Parent;

		foreach (var renderer in a_skinGroup.Renderers)
		{
			renderer.transform.parent = replacementTransformParent;
		}

		// The replacement is given the same layer as the group it stands in for.
		ObjectUtils.SetLayerRecursively(a_replacement.gameObject, a_skinGroup.Parent.gameObject.layer);	
	}
}
