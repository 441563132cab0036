// The combat HUD's radial of an equipped card's ability: full when it is ready, filling back up while it cools down.
public abstract class PlayerEquipmentCooldownUI : PlayerRadialStatUI
{
	private EquipmentCard m_card;

	/// <summary>
	/// A card and its ability must both exist. Until then the base Update skips everything and the
	/// radial keeps its last state.
	/// </summary>
	protected override bool CanUpdate
	{
		get { return m_card != null && m_card.Ability != null; }
	}

	protected override string CurrentString
	{
		get { return string.Empty; }
	}

	protected override string TotalString
	{
		get { return string.Empty; }
	}

	// The card of the player's equipment that this radial shows, or null
	protected abstract EquipmentCard GetCard(Player a_player);

	protected override float CalculateRatio()
	{
		// Inverted so a ready ability (0) shows a full radial; 0.25 left shows 0.75 filled.
		return 1f - m_card.Ability.CooldownPercent;
	}

	public override void Init()
	{
		Player player = Player.Instance;
		m_card = player != null ? GetCard(player) : null;
	}

	public override void PostCombatCleanup()
	{
		m_card = null;
	}

	// The boss fight makes the player's equipment anew between its waves
	public void BossInit()
	{
		Init();
	}
}
