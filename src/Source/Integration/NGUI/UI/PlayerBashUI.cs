// The combat HUD's radial of the shield's bash: full when it is ready, filling back up while it cools down.
public class PlayerBashUI : PlayerRadialStatUI
{
	public static PlayerBashUI Instance { get; private set; }

	private EquipmentCard m_card;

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

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	protected override float CalculateRatio()
	{
		return 1f - m_card.Ability.CooldownPercent;
	}

	public override void Init()
	{
		Player player = Player.Instance;
		m_card = player != null && player.InventoryData.Shield != null ? player.InventoryData.Shield.Card : null;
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
