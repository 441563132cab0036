/*
 * Unlocks once the player holds at least m_num modifiers of m_type, rechecked each time a modifier
 * card is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievement_ModifierCardCount : Achievement
{
	[SerializeField]
	private ModifierCard.ModifierType m_type;

	[SerializeField]
	private int m_num;

	public override void Load()
	{
		base.Load();

		Modifiers.OnAdd += OnModifierCardAdded;
	}

	public override void Unload()
	{
		Modifiers.OnAdd -= OnModifierCardAdded;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		var available = GetModifiers(m_type);
		if (available.Count >= m_num)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private void OnModifierCardAdded(ModifierCard a_card)
	{
		CheckCompletion();
	}

	/// <summary>
	/// Picks the player's blessing or curse list by type; with no player, or with any other type,
	/// it returns a new empty list, so the check fails unless m_num is zero or less.
	/// </summary>
	private List<Modifiers.ModifierData> GetModifiers(ModifierCard.ModifierType a_type)
	{
		var player = Player.Instance;
		if (player != null)
		{
			if (a_type == ModifierCard.ModifierType.Blessing)
			{
				return player.ModifiersData.Blessings;
			}
			else if (a_type == ModifierCard.ModifierType.Curse)
			{
				return player.ModifiersData.Curses;
			}
		}
		return new List<Modifiers.ModifierData>();
	}
}
