/*
 * Ties a scene object to the addon it belongs to and answers addon queries for it. Every query
 * first checks that the serialized link exists and is not empty. With no link, or a link that
 * resolves to nothing, each method returns false or null.
 */
using UnityEngine;
using Fentera.Data;

public class AddonContent : MonoBehaviour
{
	[SerializeField]
	private AddonLink m_parentAddon;

	public Addon Parent
	{
		get
		{
			if (m_parentAddon != null && !m_parentAddon.IsNull)
			{
				return m_parentAddon.Resolve();
			}
			return null;
		}
	}

	public void Set(Addon a_addon)
	{
		Debug.Log("Setting " + base.name + " to be part of addon: " + a_addon.AssetId);
		// Overwrites the serialized link, so the object belongs to one addon at a time.
		m_parentAddon = new AddonLink(a_addon);
	}

	public bool IsInAddon(Addon a_addon)
	{
		if (m_parentAddon != null && !m_parentAddon.IsNull)
		{
			// Compares ids without resolving, so this works even when the link cannot resolve to a
			// loaded addon.
			return m_parentAddon.Id == a_addon.AssetId;
		}
		return false;
	}

	public bool IsKnown()
	{
		if (m_parentAddon != null && !m_parentAddon.IsNull)
		{
			Addon addon = m_parentAddon.Resolve();
			if (addon != null)
			{
				return addon.IsKnown();
			}
		}
		return false;
	}

	public bool IsUnlocked()
	{
		if (m_parentAddon != null && !m_parentAddon.IsNull)
		{
			Addon addon = m_parentAddon.Resolve();
			if (addon != null)
			{
				return addon.IsAvailable();
			}
		}
		return false;
	}

	public bool HasMetRequirements(ProfileData a_data)
	{
		if (m_parentAddon != null && !m_parentAddon.IsNull)
		{
			Addon addon = m_parentAddon.Resolve();
			if (addon != null)
			{
				return addon.HasMetRequirements(a_data);
			}
		}
		return false;
	}
}
