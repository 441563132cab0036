/*
 * Shows the player's Food stat as a card with combat-aware gain and use effects, food-category
 * floating text and a reaction to starving. InitStat subscribes to Player.OnStarve and OnDestroy
 * unsubscribes, so the handler is removed when the card is destroyed.
 */
using UnityEngine;

public class FoodStatCard : IntStatCard
{
	#region Properties
	public override IStat<int> Stat
	{
		get { return Player.Instance.Food; }
	}
	#endregion

	#region Parent Overrides
	public override void InitStat()
	{
		base.InitStat();

		if (Player.Instance != null)
		{
			Player.Instance.OnStarve += OnStarve;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (Player.Instance != null)
		{
			Player.Instance.OnStarve -= OnStarve;
		}
	}

	protected override string GetGainEffect(int a_diff)
	{
		if (CombatEncounter.Instance != null)
		{
			return "food_gain_combat";
		}
		return "food_gain";
	}

	protected override string GetLoseEffect(int a_diff)
	{
		if (CombatEncounter.Instance != null)
		{
			return "food_use_combat";
		}
		return "food_use";
	}

	protected override Change GetChange(int a_diff)
	{
		Change change = base.GetChange(a_diff);

		if (change != null)
		{
			change.Category = FloatingText.Category.FoodStat;
		}

		return change;
	}

	/// <summary>
	/// Plays the starve effect and a jump animation, but only when the card has a template to
	/// animate.
	/// </summary>
	private void OnStarve()
	{
		if (CardTemplate != null)
		{
			TriggerEffect("starve");
			CardTemplate.TriggerAnimation(CardTemplate.Animation.Jump);
		}
	}
	#endregion
}
