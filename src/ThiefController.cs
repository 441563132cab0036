using System.Linq;
using UnityEngine;

public class ThiefController : AIController
{
	public delegate void EscapeDelegate(ThiefController a_controller);

	[SerializeField]
	private Portal m_portalPrefab;
	[SerializeField]
	private Model m_resourceModelPrefab;
	[SerializeField]
	private Model m_equipmentModelPrefab;

	private EscapeDelegate m_onEscape;
	private int m_stolenFood;
	private int m_stolenGold;
	private bool m_stolenEquipment;
	private int m_goldRefunded;
	private int m_foodRefunded;

	/// <summary>
	/// Get the prefab for the escape portal a thief teleports away on.
	/// </summary>
	public Portal PortalPrefab
	{
		get { return m_portalPrefab; }
	}

	/// <summary>
	/// Get the prefab to use when a thief has stolen resources (food or gold)
	/// from the player.
	/// </summary>
	public Model ResourceModelPrefab
	{
		get { return m_resourceModelPrefab; }
	}

	/// <summary>
	/// Get the prefab to use when a thief has stolen equipment from the player.
	/// </summary>
	public Model EquipmentModelPrefab
	{
		get { return m_equipmentModelPrefab; }
	}

	/// <summary>
	/// Get or set the delegate to invoke when a thief has successfully escaped
	/// the level.
	/// </summary>
	public EscapeDelegate OnEscape
	{
		get { return m_onEscape; }
		set { m_onEscape = value; }
	}

	/// <summary>
	/// Select the thief model to use based on what the thief is carrying.
	/// </summary>
	/// <param name="a_equipment">True if the thief has stolen equipment, false
	/// if the thief has stole food or gold.</param>
	public void SelectModelPrefab(bool a_equipment)
	{
		ModelPrefab = a_equipment ? m_equipmentModelPrefab : m_resourceModelPrefab;
	}

	/// <summary>
	/// Initialize the controller.
	/// </summary>
	public void Init()
	{
		CombatEncounter combatEncounter = CombatEncounter.Instance;
		CombatObjectiveThief objective = combatEncounter.GetObjective<CombatObjectiveThief>();
		if (objective != null)
		{
			// Only one thief per objective carries equipment; the flag stops later thieves from
			// claiming it.
			if ((objective.DevStealEquipment == true ||
				objective.StolenEquipmentCard != null) &&
				objective.HasStolenEquipmentBeenAssigned == false)
			{
				objective.HasStolenEquipmentBeenAssigned = true;

				Equipment stolenEquipmentPrefab = null;
				if (objective.StolenEquipmentCard != null)
				{
					stolenEquipmentPrefab = objective.StolenEquipmentCard.Equipment.ResolveEquipmentPrefab();
				}

				// A null prefab, or equipment that is neither Weapon nor Shield, shows no carried
				// model but still counts as stolen.
				if (stolenEquipmentPrefab is Weapon)
				{
					Model.Create(stolenEquipmentPrefab.ModelPrefab, Model.FindAttachNode("attach_weapon"), this);
				}
				else if (stolenEquipmentPrefab is Shield)
				{
					Model.Create(stolenEquipmentPrefab.ModelPrefab, Model.FindAttachNode("attach_shield"), this);
				}

				// An equipment thief carries no resources, so neither damage nor death refunds
				// any.
				m_stolenFood = 0;
				m_stolenGold = 0;
				m_stolenEquipment = true;
			}
			else
			{
				m_stolenFood = objective.StolenFood;
				// At least 5 gold is carried even when the objective reports less.
				m_stolenGold = Mathf.Max(5, objective.StolenGold);
				m_stolenEquipment = false;
			}
		}

		Destroyable destroyable = GetComponent<Destroyable>();
		destroyable.OnDamaged += OnThiefDamaged;
		destroyable.OnDestroyed += OnDestroyed;

		m_goldRefunded = 0;
		m_foodRefunded = 0;
	}

	/// <summary>
	/// Called when the thief escapes.
	/// </summary>
	public void Escape()
	{
		// Does nothing when no escape handler is set.
		if (m_onEscape != null)
		{
			m_onEscape(this);
		}
	}

	private void OnThiefDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
	{
		// A killing blow is left to OnDestroyed, which pays out the remainder.
		if (a_destroyable.IsDead)
			return;

		// Linearly refund stolen gold and food on damage.
		float health = 1.0f - a_destroyable.HealthRatio;
		// Refunds up to 80% of the stolen amount in proportion to health lost; e.g. 100 gold at
		// 0.75 health gives floor(0.25 * 100 * 0.8) = 20.
		int gold = Mathf.FloorToInt((health * m_stolenGold) * 0.8f);
		int food = Mathf.FloorToInt((health * m_stolenFood) * 0.8f);

		// Make sure we don't keep refunding the same gold.
		int goldDiff = gold - m_goldRefunded;
		// Only the increase since the last hit is paid, so healing pays nothing and nothing is
		// taken back.
		if (goldDiff > 0)
		{
			m_goldRefunded += goldDiff;
			LootManager.Instance.SpawnGold(a_destroyable.transform.position,
			                               goldDiff);
		}

		// Make sure we don't keep refunding the same food.
		int foodDiff = food - m_foodRefunded;
		if (foodDiff > 0)
		{
			PlayerFoodStat stat = Player.Instance.Food;
			stat.Set(stat.Get() + foodDiff);
			m_foodRefunded += foodDiff;
		}
	}

	private void OnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		if (m_stolenEquipment == true)
		{
			CombatObjectiveThief objective = CombatEncounter.Instance.GetObjective<CombatObjectiveThief>();
			if (objective != null)
			{
				objective.HasRecoveredEquipment = true;
			}
		}
		else
		{
			// Add any gold and food the thief still has to the player.
			int gold = Mathf.Max(0, m_stolenGold - m_goldRefunded);
			int food = Mathf.Max(0, m_stolenFood - m_foodRefunded);

			// Remainder after damage refunds; e.g. 100 stolen with 20 refunded pays 80, so the
			// total paid equals the amount stolen.
			if (gold > 0)
			{
				// HACK: Treat the thief as a tournament thief (where the player is
				// scored for not being able to stop them) if they are the last AI
				// alive. [DF-5979]
				AI ai = GetComponent<AI>();
				// True when no spawner holds any AI other than this thief; gold then goes straight
				// to the player stat instead of dropping.
				if (CombatEncounter.Instance &&
				    !CombatEncounter.Instance.EnemySpawners.Any(s => s.AI.Any(a => a != ai)))
				{
					// This the last enemy alive - consider this a tournament thief.
					PlayerGoldStat stat = Player.Instance.Gold;
					stat.Set(stat.Get() + gold);
				}
				else
				{
					// Gold drops are more visually appealing at non-tournament levels.
					LootManager.Instance.SpawnGold(a_destroyable.transform.position, gold);
				}
			}

			// Food is always credited directly, even when the remainder is zero.
			PlayerFoodStat fStat = Player.Instance.Food;
			fStat.Set(fStat.Get() + food);
		}

		// Cleanup.
		a_destroyable.OnDamaged -= OnThiefDamaged;
		a_destroyable.OnDestroyed -= OnDestroyed;
	}
}
