using System;
using UnityEngine;

/// <summary>
/// Asset that represents a unique creature type. Provides additional per-creature
/// metadata that's useful to the game.
/// </summary>
public class CreatureRef : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
	public const CreatureType Special = CreatureType.Ogre | CreatureType.Mage | CreatureType.Necromancer | CreatureType.Wraith;

	[SerializeField, HideInInspector]
	private string m_assetGuid;
	[SerializeField]
	private CreatureType m_creatureType;
	[SerializeField]
	private StringLink m_label;
	[SerializeField]
	bool m_assetVisible;

	public CreatureType CreatureType
	{
		get { return m_creatureType; }
	}

	public StringLink Label
	{
		get { return m_label; }
	}

	/// <summary>
	/// Get the asset identifier for the icon this creature should use when shown in-game.
	/// </summary>
	public string Icon
	{
		// Built from the enum name, so renaming a CreatureType value changes the icon id; e.g.
		// Ogre gives c_card_mon_ogre_icon.
		get { return "c_card_mon_" + CreatureType.ToString().ToLower() + "_icon"; }
	}

	/// <summary>
	/// Get the asset identifier for the card suit icon.
	/// </summary>
	public string SuitIcon
	{
		get { return "c_card_mon_" + CreatureType.ToString().ToLower() + "_edge_icon"; }
	}

	/// <inheritdoc />
	public string AssetId
	{
		// The id is the GameObject name, so renaming the asset changes AssetId while AssetGuid
		// stays the same.
		get { return name; }
	}

	/// <inheritdoc />
	public string AssetGuid
	{
		get { return m_assetGuid; }
	}

	/// <inheritdoc />
	public void OnAfterDeserialize()
	{
	}

	/// <inheritdoc />
	public void OnBeforeSerialize()
	{
	}
}
