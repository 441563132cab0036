/*
 * Shows the player's poison stacks and the steps left until the next stack, but only on health
 * stat cards; on any other card the sprite and poison label are hidden. SetCard subscribes to the
 * poison, poison-counter and poison events, and each one re-runs OnPoisonUpdated. OnFree
 * unsubscribes and hides all three parts.
 */
using UnityEngine;

public class PoisonCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private UILabel m_label = null;
	[SerializeField]
	private UILabel m_counterLabel = null;
	[SerializeField]
	private UISprite m_sprite = null;

	public override void SetCard(Card a_card)
	{
		HealthStatCard healthStatCard = a_card as HealthStatCard;
		if (healthStatCard != null)
		{
			PlayerPoisonStat poison = Player.Instance.Poison;
			poison.OnUpdated += OnPoisonUpdated;
			PlayerPoisonCounterStat poisonCounter = Player.Instance.PoisonCounter;
			poisonCounter.OnUpdated += OnPoisonUpdated;
			Player.Instance.OnPoison += OnPoison;
			// Draws the current state at once instead of waiting for the first event. The handler
			// ignores the null and 0 arguments.
			OnPoisonUpdated(null, 0);
		}
		else
		{
			m_sprite.enabled = false;
			m_label.enabled = false;
		}
	}

	protected override void OnFree(Card a_card)
	{
		HealthStatCard healthStatCard = a_card as HealthStatCard;
		// Unsubscribing is skipped when there is no player instance left.
		if (healthStatCard != null && Player.Instance != null)
		{
			PlayerPoisonStat poison = Player.Instance.Poison;
			poison.OnUpdated -= OnPoisonUpdated;
			PlayerPoisonCounterStat poisonCounter = Player.Instance.PoisonCounter;
			poisonCounter.OnUpdated -= OnPoisonUpdated;
			Player.Instance.OnPoison -= OnPoison;
		}
		m_sprite.enabled = false;
		m_label.enabled = false;
		m_counterLabel.enabled = false;
	}

	private void OnPoison()
	{
		OnPoisonUpdated(null, 0);
	}

	private void OnPoisonUpdated(StatModification a_mod, int a_diff)
	{
		string poisonText = string.Empty;
		string counterText = string.Empty;
		if (Player.Instance != null)
		{
			int poison = Player.Instance.Poison.Get();
			int poisonStepsPerStack_Value = Player.Instance.PoisonStepsPerStack_Value;
			int poisonCounter = Player.Instance.PoisonCounter.Get();
			if (poison > 0)
			{
				poisonText = poison.ToString();
				// Steps left is steps per stack minus the counter, with a floor of 1. For example,
				// 5 steps per stack with a counter of 3 shows 2, and a counter of 5 or more shows
				// 1.
				counterText = Mathf.Max(1, poisonStepsPerStack_Value - poisonCounter).ToString();
			}
		}
		// Both texts are filled only while poison is above zero, so the sprite and both labels
		// show and hide together.
		bool showPoison = !string.IsNullOrEmpty(poisonText);
		bool showCounter = !string.IsNullOrEmpty(counterText);
		bool show = showPoison || showCounter;
		m_sprite.enabled = show;
		m_label.enabled = showPoison;
		m_label.text = poisonText;
		m_counterLabel.enabled = showCounter;
		m_counterLabel.text = counterText;
	}
}
