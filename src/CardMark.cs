/*
 * A card-mark asset that holds a material, plus a static lookup that decides which mark applies to
 * a running NodeCanvas task system, based on what owns it.
 */
using UnityEngine;

public class CardMark : ScriptableObject, IAsset, ISerializationCallbackReceiver
{
	[SerializeField]
	private string m_id;

	[SerializeField]
	[HideInInspector]
	private string m_assetGuid;

	[SerializeField]
	private Material m_material;

	[SerializeField]
	private bool m_assetVisible;

	public Material Material
	{
		get
		{
			return m_material;
		}
	}

	/// <summary>
	/// Checks in this order. A Challenge owner gives the dealer mark, and so does an Encounter
	/// whose Source is a Challenge. An Encounter whose Source is a Card and which has a Card
	/// returns that card's Mark, and that value is returned even when it is null. Otherwise the
	/// owning Card's mark is used if it is not null, and null is returned if none of these apply.
	/// </summary>
	public static CardMark GetInheritedMark(NodeCanvas.Framework.ITaskSystem a_taskSystem)
	{
		if (NodeCanvas.Framework.Task.GetOwner<Challenge>(a_taskSystem) != null)
		{
			return CardManager.Instance.DealerCardMark;
		}
		Encounter owner = NodeCanvas.Framework.Task.GetOwner<Encounter>(a_taskSystem);
		if (owner != null)
		{
			Challenge challenge = owner.Source as Challenge;
			if (challenge != null)
			{
				return CardManager.Instance.DealerCardMark;
			}
			Card card = owner.Source as Card;
			if (card != null && owner.Card != null)
			{
				return owner.Card.Mark;
			}
		}
		Card owner2 = NodeCanvas.Framework.Task.GetOwner<Card>(a_taskSystem);
		if (owner2 != null && owner2.Mark != null)
		{
			return owner2.Mark;
		}
		return null;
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
}
