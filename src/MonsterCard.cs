/*
 * Defines the enemy-side spawner card and derives its sting, type text, icons, count and creature
 * types from the AI templates of its spawner prefab. Most of these read PrimaryAIRef, the first
 * template. Several fall back to null, an empty string or 0 when the spawner or a reference is
 * absent. The card also compares monsters by creature, and its validation requires face art and
 * brimstone face art to be set together.
 */
using System;
using Fentera.Data;
using UnityEngine;

/// <summary>
///   Monster card type which is an enemy monster.
///   For friendly monsters <see cref="CompanionCard"/>.
/// </summary>
public class MonsterCard : SpawnerCard
{
	#region Member Variables
	[SerializeField] private CardData m_cardData;
	[SerializeField] private bool m_hideSuitName;
	[SerializeField]
	[Tooltip("The category (1, 2, 3...) of monster within faction (Steel, Blight) and type (Base, Advanced, Elite) used for monster drawing logic.")]
	private int m_monsterCategory;
	#endregion

	#region Properties
	public override CardData CardData
	{
		get { return m_cardData; }
		protected set { m_cardData = value; }
	}

	public override CardType CardType
	{
		get { return CardType.Monster; }
	}

	public override IStringLibraryReader SimpleTypeDesc
	{
		get { return GlobalStrings.Instance.Monster; }
	}

	public override IStringLibraryReader CardTypeString
	{
		get { return GlobalStrings.Instance.Monster; }
	}

	public bool HideSuitName
	{
		get { return m_hideSuitName; }
	}

	public int MonsterCategory
	{
		get { return m_monsterCategory; }
	}

	/// <summary>
	/// Without a base sting, picks sting_enemy or sting_friend by Team and appends _boss when the
	/// primary AI is a boss, giving for example sting_enemy_boss. For any other team the name stays
	/// empty, and a boss then yields just _boss.
	/// </summary>
	public override string Sting
	{
		get
		{
			string sting = base.Sting;
			if (String.IsNullOrEmpty(sting))
			{
				switch (Team)
				{
					case TeamType.Enemy:
						sting = "sting_enemy";
						break;
					case TeamType.Player:
						sting = "sting_friend";
						break;
				}

				if (PrimaryAIRef.Boss)
				{
					sting += "_boss";
				}
			}
			return sting;
		}
	}

	/// <summary>
	/// Two parameters for the detailed type text: the primary creature's label with its own string
	/// library, then the global Monster string.
	/// </summary>
	public override object[] DetailedTypeDescParams
	{
		get
		{
			AIRef aiRef = PrimaryAIRef;

			return new object[]
			{
				new StringReaderParam(aiRef.CreatureRef.Label, aiRef.StringLibrary),

				new StringReaderParam(GlobalStrings.Instance.Monster, GlobalStringLibrary.Instance)
			};
		}
	}

	/// <summary>
	/// ORs the CreatureType of each template's creature reference into one mask; with no spawner
	/// the result is None.
	/// </summary>
	public CreatureType CreatureTypeMask
	{
		get
		{
			CreatureType creatureTypeMask = CreatureType.None;

			AISpawner spawner = AISpawnerPrefab;
			if (spawner != null)
			{
				for (int index = 0; index < spawner.Templates.Length; index++)
				{
					// All monsters on a spawn should be the same species.
					creatureTypeMask |= (spawner.Templates[index].Ref as AIRef).CreatureRef.CreatureType;
				}
			}

			return creatureTypeMask;
		}
	}

	public string SuitIcon
	{
		get
		{
			AIRef creatureRef = PrimaryAIRef;

			if (creatureRef != null)
			{
				CreatureRef aiCreatureRef = creatureRef.CreatureRef;

				if (aiCreatureRef != null)
				{
					return aiCreatureRef.SuitIcon;
				}
			}
			
			return String.Empty;
		}
	}

	/// <summary>
	/// One icon per spawner template, in template order, left null for a template without a
	/// creature reference. An elite primary, a missing spawner or a missing template array returns
	/// null instead of an array.
	/// </summary>
	public string[] Icons
	{
		get
		{
			AIRef primaryAIRef = PrimaryAIRef;
			if (primaryAIRef != null &&
				primaryAIRef.Class == AIClassType.Elite)
			{
				return null;
			}

			AISpawner spawner = AISpawnerPrefab;
			if ((spawner == null) ||
				(spawner.Templates == null))
			{
				return null;
			}

			string[] icons = new string[spawner.Templates.Length];

			for (int index = 0; index < spawner.Templates.Length; index++)
			{
				CreatureRef creatureRef = spawner.Templates[index].Ref.CreatureRef;
				if (creatureRef != null)
				{
					icons[index] = creatureRef.Icon;
				}
			}

			return icons;
		}
	}

	/// <summary>
	/// Spawner count, falling back to 0 where CompanionCard.Count falls back to 1.
	/// </summary>
	public int Count
	{
		get
		{
			AISpawner spawner = AISpawnerPrefab;
			if (spawner != null &&
				spawner.Templates != null)
			{
				return spawner.Count;
			}
			return 0;
		}
	}
	#endregion

	#region Parent Overrides
	/// <summary>
	/// Two monster cards share a subtype when their primary templates point to the same
	/// CreatureRef. A non-monster card, or any missing link on either side, gives false.
	/// </summary>
	public override bool IsSubtypeEqual(Card a_card)
	{
		MonsterCard monsterCard = a_card as MonsterCard;
		if (monsterCard == null)
		{
			return false;
		}

		AIRef monsterPrimaryAIRef = monsterCard.PrimaryAIRef;
		if (monsterPrimaryAIRef == null)
		{
			return false;
		}
		
		CreatureRef monsterCreatureRef = monsterPrimaryAIRef.CreatureRef;
		if (monsterCreatureRef == null)
		{
			return false;
		}
		
		AIRef thisPrimaryAIRef = PrimaryAIRef;
		if (thisPrimaryAIRef == null)
		{
			return false;
		}
		
		CreatureRef thisCreatureRef = thisPrimaryAIRef.CreatureRef;
		if (thisCreatureRef == null)
		{
			return false;
		}

		return (monsterCreatureRef == thisCreatureRef);
	}

	/// <summary>
	/// Example: a mask of None matches only CreatureType.None, while a nonzero mask matches any
	/// query that shares at least one bit with it.
	/// </summary>
	public bool ContainsCreatureType(CreatureType a_creatureType)
	{
		CreatureType creatureTypeMask = CreatureTypeMask;
		
		// AND the creatureTypeMask with a_creatureType but make sure we don't return true if both values are 0.
		return ((creatureTypeMask & a_creatureType) != 0) || ((creatureTypeMask == 0) && (a_creatureType == CreatureType.None));
	}

	/// <summary>
	/// Card art and brimstone card art must both be empty or both be set; a mismatch is reported
	/// through a_failCallback with the given context.
	/// </summary>
	public override void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null)
	{
		base.Validate(a_context, a_failCallback);
		if (String.IsNullOrEmpty(CardArt) != String.IsNullOrEmpty(BrimstoneCardArt))
		{
			string message = $"MonsterCard has either face art and no brimstone face art or vice versa; needs to have both or neither.";
			a_failCallback(a_context, message);
		}
	}
	#endregion
}
