/*
 * A card-set asset whose cards come from a list of links. Cards resolves those links, Save turns
 * each resolved card into CardData for a CardSetData, and Validate reports any link that resolves
 * to null. DisplayName strips an asset-name prefix.
 */
using Fentera.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardSet : MonoBehaviour, IAsset, ISerializationCallbackReceiver, IValidatable
{
	[SerializeField]
	private string m_id;

	[SerializeField]
	[HideInInspector]
	private string m_assetGuid;

	[SerializeField]
	private bool m_assetVisible;

	[SerializeField]
	private List<CardLink> m_cardLinks = new List<CardLink>();

	public string Id
	{
		get
		{
			return m_id;
		}
		set
		{
			m_id = value;
		}
	}

	public string DisplayName
	{
		get
		{
			// The prefix is matched without regard to case and is eight characters long, so
			// "CardSet_Forest" gives "Forest", and other names are returned unchanged.
			return base.name.StartsWith("cardset_", StringComparison.OrdinalIgnoreCase) ? base.name.Substring(8) : base.name;
		}
	}

	public IEnumerable<Card> Cards
	{
		get
		{
			return m_cardLinks.Resolve<CardLink, Card>();
		}
	}

	public CardSetData Save()
	{
		CardSetData cardSetData = new CardSetData();
		// A null card is logged and skipped, so the saved data can hold fewer entries than there
		// are links.
		foreach (Card card in Cards)
		{
			if (card != null)
			{
				CardData item = card.Save();
				cardSetData.CardData.Add(item);
			}
			else
			{
				UnityEngine.Debug.LogError("Null card found in cardset " + this, this);
			}
		}
		return cardSetData;
	}

	public string AssetId
	{
		get
		{
			return m_id;
		}
	}

	public string AssetGuid
	{
		get
		{
			return m_assetGuid;
		}
	}

	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}

	public IEnumerable<IValidatable> Validatables
	{
		get
		{
			return Enumerable.Empty<IValidatable>();
		}
	}

	public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
	{
		// Calls the fail callback once for each null card, so two null entries produce two
		// reports.
		foreach (Card card in Cards)
		{
			if (card == null)
			{
				string message = "Cardset contains null card";
				a_failCallback(this, message);
			}
		}
	}
}
