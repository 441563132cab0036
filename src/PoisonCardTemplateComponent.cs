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
		string empty = string.Empty;
		string empty2 = string.Empty;
		if (Player.Instance != null)
		{
			int num = Player.Instance.Poison.Get();
			int poisonStepsPerStack_Value = Player.Instance.PoisonStepsPerStack_Value;
			int num2 = Player.Instance.PoisonCounter.Get();
			if (num > 0)
			{
				empty = num.ToString();
				empty2 = Mathf.Max(1, poisonStepsPerStack_Value - num2).ToString();
			}
		}
		bool flag = !string.IsNullOrEmpty(empty);
		bool flag2 = !string.IsNullOrEmpty(empty2);
		bool a_show = flag || flag2;
		m_sprite.enabled = a_show;
		m_label.enabled = flag;
		m_label.text = empty;
		m_counterLabel.enabled = flag2;
		m_counterLabel.text = empty2;
	}
}
