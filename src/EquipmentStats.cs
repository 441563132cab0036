/*
 * Tracks progress toward equipment unlock goals, keeping per-card count records in a challenge
 * list and a global list, each record found by card Id and created on first lookup. Attach copies
 * the saved record of each equipped, reward-eligible card that has a goal time and, if any were
 * copied, subscribes to CombatStats.OnStatIncrease so the copies count up during combat; cards
 * whose goal is met stop being tracked. AddCombatStats separately adds end-of-combat tallies from
 * CombatStats to the saved records. CanUnlock tests saved counts against each goal quantity, and
 * WinRewards grants a token or a shard. Awake sets the static Instance, and OnDestroy clears it
 * and unsubscribes.
 */
using Fentera.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipmentStats : MonoBehaviour
{

	private static EquipmentStats m_instance;
	
	private List<Fentera.Data.EquipmentData> m_challengeData;
	private List<Fentera.Data.EquipmentData> m_globalData;
	/// <summary>
	/// Working copies made in Attach, so counts raised during combat do not change the saved
	/// records.
	/// </summary>
	private Dictionary<EquipmentCard, Fentera.Data.EquipmentData> m_currentCombatData;
    /// <summary>
    /// Cards whose goal was met during combat; they are removed from m_currentCombatData after each
    /// event.
    /// </summary>
    private List<EquipmentCard> m_unlockedThisCombat;

	public static EquipmentStats Instance
	{
		get
		{
			return m_instance;
		}
	}
	
	private void Awake()
	{
		m_instance = this;
		Init();
	}
	
	private void OnDestroy()
	{
		m_instance = null;
		Detatch();
	}
	
	public void Init()
	{
		m_challengeData = new List<Fentera.Data.EquipmentData>();
		m_globalData = new List<Fentera.Data.EquipmentData>();
	}

	/// <summary>
	/// Returns the live list for the type, not a copy; None or any other type gives null.
	/// </summary>
	public List<Fentera.Data.EquipmentData> Save(EquipmentCard.EquipmentStatType a_type)
	{
		switch (a_type)
		{
			case EquipmentCard.EquipmentStatType.Challenge:
				return m_challengeData;
			case EquipmentCard.EquipmentStatType.Global:
				return m_globalData;
		}
		return null;
	}

	public void ClearChallengeData()
	{
		m_challengeData = new List<Fentera.Data.EquipmentData>();
	}

	public void LoadChallengeData(List<Fentera.Data.EquipmentData> a_data)
	{
		// a_data must not be null, because its Count is read for this log.
		Debug.Log("EquipmentStats Challenge DataLoaded (" + a_data.Count + " records)");
		m_challengeData = a_data;		
	}
	
	public void LoadGlobalData(List<Fentera.Data.EquipmentData> a_globalData)
	{
		Debug.Log("EquipmentStats Global Data Loaded (" + a_globalData.Count + " records)");
		m_globalData = a_globalData;
	}

	public Fentera.Data.EquipmentData GetDataForCard(EquipmentCard a_card)
	{
		// The card's goal time picks the list, so a goal time of None reads the global list.
		return GetDataForCard(a_card.TokenUnlockGoal.GoalTime, a_card.CardData.Id);
	}

	public Fentera.Data.EquipmentData GetDataForCard(EquipmentCard.EquipmentStatType a_type, string a_cardId)
	{
		List<Fentera.Data.EquipmentData> statArray = GetDataForType(a_type);
		// Creates and stores an empty record when none matches, so even a lookup adds to the list.
		Fentera.Data.EquipmentData data = statArray.FirstOrDefault(c => c.Id == a_cardId);
		if (data == null)
		{
			data = new Fentera.Data.EquipmentData();
			data.Id = a_cardId;
			statArray.Add(data);
		}
		return data;
	}

	private List<Fentera.Data.EquipmentData> GetDataForType(EquipmentCard.EquipmentStatType a_type)
	{
		// Every type other than Challenge, including None, uses the global list.
		List<Fentera.Data.EquipmentData> statArray = m_globalData;
		if (a_type == EquipmentCard.EquipmentStatType.Challenge)
		{
			statArray = m_challengeData;
		}
		return statArray;
	}

	public void AddCombatStats(IEnumerable<EquipmentCard> a_cards)
	{
		CombatStats combatStats = CombatStats.Instance;
		foreach (EquipmentCard card in a_cards)
		{
			if (CanGiveRewards(card))
			{
				Fentera.Data.EquipmentData data = GetDataForCard(card);
				// Adds the finished combat's tallies to the saved record, unlike Attach, which
				// works on copies.
				AddToStats(card, card.TokenUnlockGoal.Action, combatStats, data);
			}
		}
	}

	private bool CanGiveRewards(Card a_card)
	{
		if (a_card.CanGiveTokens ) { return true; }
		if (!ShardManager.DISABLE_SHARDS && ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile)) { return true; }
		return false;
	}

	public void Attach()
	{
		
		m_unlockedThisCombat = new List<EquipmentCard>();
		m_currentCombatData = new Dictionary<EquipmentCard, Fentera.Data.EquipmentData>();
		foreach (EquipmentCard card in Player.Instance.InventoryData.EquippedCards)
		{
			if (CanGiveRewards(card) && card.TokenUnlockGoal.GoalTime != EquipmentCard.EquipmentStatType.None)
			{
				Fentera.Data.EquipmentData savedData = GetDataForCard(card);
				m_currentCombatData.Add(card, new Fentera.Data.EquipmentData(savedData));
			}
		}
		// Removing first keeps the handler from being subscribed twice when Attach runs again.
		CombatStats.OnStatIncrease -= HandleOnStatIncrease;
		if (m_currentCombatData.Count > 0)
		{
			CombatStats.OnStatIncrease += HandleOnStatIncrease;
		}
	}

	public void Detatch()
	{
		if (CombatStats.OnStatIncrease != null)
		{
			CombatStats.OnStatIncrease -= HandleOnStatIncrease;
		}
	}

	private void HandleOnStatIncrease(EquipmentCard.ActionType a_actionType, string a_equipmentId, int a_creatureId)
	{
		foreach (KeyValuePair<EquipmentCard, Fentera.Data.EquipmentData> genericData in m_currentCombatData)
		{
			if (genericData.Value != null)
			{
				EquipmentCard card = genericData.Key;
				Fentera.Data.EquipmentData sentData = genericData.Value;
				EquipmentCard.CombatUnlockGoal tokenGoal = card.TokenUnlockGoal;
				
				if (tokenGoal.Action == a_actionType)
				{
					int delta = 0;
					switch (a_actionType)
					{
						case EquipmentCard.ActionType.KillUsingItem:
						case EquipmentCard.ActionType.HitUsingThis:
							// Item actions count only when the event names this card's Id and the
							// creature matches the goal's target type; AbilityUse needs only the
							// Id, and the other listed actions need only the target match.
							if (IsValidTarget((CreatureType)a_creatureId, tokenGoal.TargetType) && a_equipmentId == card.CardData.Id)
							{
								delta++;
							}
							break;
						
						case EquipmentCard.ActionType.AbilityUse:
							if (a_equipmentId == card.CardData.Id)
							{
								delta++;
							}
							break;
						
						case EquipmentCard.ActionType.KillUsingAnything:
						case EquipmentCard.ActionType.ProneFinisher:
						case EquipmentCard.ActionType.Counter:
						case EquipmentCard.ActionType.Reflect:
						case EquipmentCard.ActionType.Riposte:
						case EquipmentCard.ActionType.BashBlock:
						case EquipmentCard.ActionType.ArmourBreak:
						case EquipmentCard.ActionType.PlayerHit:
						case EquipmentCard.ActionType.ChargedBash:
							if (IsValidTarget((CreatureType)a_creatureId, tokenGoal.TargetType))
							{
								delta++;
							}
							break;
					}
					if (delta > 0)
					{
						genericData.Value.Count += delta;
						if (ConditionsMet(card, genericData.Value))
						{
							Debug.Log("EquipmentStats: Conditions met for " + card);
                            m_unlockedThisCombat.Add(card);
                        }
						else
						{
							Debug.Log("EquipmentStats: Progress For " + card + " : " + GetGoalProgress(card, genericData.Value));
						}
					}
				}
			}
		}
		// Removal waits until after the loop because changing a Dictionary while enumerating it
		// throws InvalidOperationException; removing a card that is already gone does nothing.
		foreach (EquipmentCard card in m_unlockedThisCombat)
        {
            m_currentCombatData.Remove(card);
        }
	}
	
	private bool IsValidTarget(CreatureType a_creatureId, CreatureType a_targetId)
	{
		// Bit overlap test: creature 6 and target 2 share bit 2, so they match; creature 4 and
		// target 2 do not.
		return ((a_creatureId & a_targetId) != 0);
	}

	public static bool ConditionsMet(EquipmentCard a_card, Fentera.Data.EquipmentData a_data)
	{
		EquipmentCard.CombatUnlockGoal tokenGoal = a_card.TokenUnlockGoal;
		int progress = GetGoalProgress(a_card, a_data);
		// For example, a count of 5 against a quantity of 5 is met, and a count of 4 is not.
		return progress >= (int)tokenGoal.Quantity;
	}

	private static void AddToStats(EquipmentCard a_card, EquipmentCard.ActionType a_type, CombatStats a_stats, Fentera.Data.EquipmentData a_data)
	{
		int val = 0;
		switch (a_type)
		{
			case EquipmentCard.ActionType.KillUsingAnything:
				val = GetTargetTally(a_stats.EnemyAIKilled, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.KillUsingItem:
				val = GetItemTargetTally(a_stats.ItemKillTally, a_card.CardData.Id, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.AbilityUse:
                // Only artifact and weapon cards count ability uses; cards of other categories add
                // 0.
                if (a_card.EquipmentCategory == Equipment.EquipmentType.Artifact)
                {
                    val = a_stats.PlayerArtifactAbilityUse;
                }
                else if (a_card.EquipmentCategory == Equipment.EquipmentType.Weapon)
                {
                    val = a_stats.PlayerWeaponAbilityUse;
                }
				break;

			case EquipmentCard.ActionType.ProneFinisher:
                val = GetTargetTally(a_stats.PlayerProneFinisher, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.Counter:
                val = GetTargetTally(a_stats.PlayerCounter, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.Reflect:
				val = GetTargetTally(a_stats.PlayerReflect, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.Riposte:
				val = GetTargetTally(a_stats.PlayerRiposte, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.BashBlock:
                val = GetTargetTally(a_stats.PlayerBlockBash, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.ArmourBreak:
                val = GetTargetTally(a_stats.PlayerArmourBreak, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.HitUsingThis:
                val = GetItemTargetTally(a_stats.ItemHitTally, a_card.CardData.Id, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.PlayerHit:
				val = GetTargetTally(a_stats.PlayerHitBy, a_card.TokenUnlockGoal.TargetType);
				break;

			case EquipmentCard.ActionType.ChargedBash:
				val = GetTargetTally(a_stats.PlayerChargedBash, a_card.TokenUnlockGoal.TargetType);
				break;
		}
		// Adds rather than replaces, so calling this twice for one combat counts its tallies
		// twice.
		a_data.Count += val;
	}
	
	public static int GetGoalProgress(EquipmentCard a_card, Fentera.Data.EquipmentData a_data)
	{
		if (a_data == null)
		{
			return 0;
		}
		return a_data.Count;
	}
	
	static int GetItemTargetTally(Dictionary<string, List<int>> a_data, string a_cardId, CreatureType a_targetType)
	{
		List<int> list;
		if (a_data.TryGetValue(a_cardId, out list))
		{
			return GetTargetTally(list, a_targetType);
		}
		return 0;
	}

	private static int GetTargetTally(List<int> a_data, CreatureType a_targetType)
	{
		// Counts entries whose bits overlap the target: [1, 2, 3] with target 2 gives 2, from the
		// 2 and the 3.
		return a_data.Count(c => ((c & (int)a_targetType) != 0));
	}

	/// <summary>
	/// Checks the saved record, not the combat copy, and can add an empty record through
	/// GetDataForCard.
	/// </summary>
	public bool CanUnlock(EquipmentCard a_card)
	{
		if (!CanGiveRewards(a_card))
		{
			return false;
		}
		if (a_card.TokenUnlockGoal.GoalTime == EquipmentCard.EquipmentStatType.None)
		{
			return false;
		}
		Fentera.Data.EquipmentData data = GetDataForCard(a_card);
		if (!ConditionsMet(a_card, data))
		{
			return false;
		}
		return true;
	}

	public bool CheckForValidUnlock(IEnumerable<EquipmentCard> a_equipmentCards)
	{
		foreach (EquipmentCard card in a_equipmentCards)
		{
			if (CanUnlock(card))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Must run as a coroutine: a card with a token owner wins a token, and any other card wins a
	/// shard.
	/// </summary>
	public IEnumerator WinRewards(EquipmentCard a_card)
	{
		if(a_card.TokenOwner != null)
		{
			yield return StartCoroutine(TokenManager.Instance.WinEquippedToken(a_card));
		}
		else
		{
			yield return StartCoroutine(ShardManager.Instance.WinEquippedShard(a_card));
		}
	}

	private void OnCardDismissed(EquipmentCard a_card)
	{
		a_card.Back();
	}
}
