/*
 * Shows the player's Fame stat as a card, choosing gain and lose effects by whether a combat
 * encounter is running and tagging floating-text changes with the fame category.
 */
using UnityEngine;

public class FameStatCard : IntStatCard
{
	#region Properties
	public override IStat<int> Stat
	{
		get { return Player.Instance.Fame; }
	}
	#endregion

	#region Methods
	protected override string GetGainEffect(int a_diff)
	{
		if (CombatEncounter.Instance != null)
		{
			return "fame_gain_combat";
		}
		return "fame_gain";
	}

	protected override string GetLoseEffect(int a_diff)
	{
		if (CombatEncounter.Instance != null)
		{
			return "fame_lose_combat";
		}
		return "fame_lose";
	}

	protected override Change GetChange(int a_diff)
	{
		Change change = base.GetChange(a_diff);

		if (change != null)
		{
			change.Category = FloatingText.Category.FameStat;
		}

		return change;
	}

	/// <summary>
	/// Fills the card art with current fame over the equipment's required fame, so 30 of 60 gives
	/// 0.5, and shows the fame notification. A null card clears the fill and hides the
	/// notification.
	/// </summary>
	public void ShowFameRequirement(EquipmentCard a_equipmentCard)
	{
		if (a_equipmentCard != null)
		{
			UpdateArtFill((float)(LastStatValue) / (float)(a_equipmentCard.RequiredFame));
			DeckManager.Instance.StatHand.FameNotification.GetComponent<LightIntensityTween>().Show(0);

		}
		else
		{
			UpdateArtFill(0.0f);
			DeckManager.Instance.StatHand.FameNotification.GetComponent<LightIntensityTween>().Hide();
		}
	}
	#endregion
}
