/*
 * Tracks a health pool for a Unity object, applying damage and heals clamped between MinHealth and
 * a cached effective maximum, and raising per-instance and static callbacks. Damage flows from
 * ApplyDamage through modifier delegates, the clamp, notifications to listeners and to the
 * source's Controller, then into Die once health is zero or below. Die raises destroy callbacks,
 * spawns an optional prefab and either posts a death stimulus to an Actor or toggles configured
 * objects itself. The effective maximum is recomputed each Update through ModifyMaxHealth while
 * keeping the health ratio. Reanimation can be delayed by name through Invoke and is refused
 * unless several game-state checks pass.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
	/// <summary>
	/// Passed by value, so ApplyDamage and ForceKill rewrite Amount on their own copy without
	/// touching the caller's.
	/// </summary>
	public struct Damage
	{
		public ICombatEffectContainer Container;

		public DamageType DamageType;

		public float Amount;

		public bool Shielded;

		public bool Critical;
	}

	public delegate void DamageAmountDelegate(Destroyable a_destroyable, Damage a_damage, bool a_kill);

	public delegate void DamageDelegate(Destroyable a_destroyable, Damage a_damage);

	public enum DamageType
	{
		/// <summary>
		/// Each value is a single distinct bit.
		/// </summary>
		Default	= (1 << 0),
		Fire	= (1 << 1),
		Ice		= (1 << 2),
		Bleed	= (1 << 3),
	}

	public struct Heal
	{
		public ICombatEffectContainer Container;

		public float Amount;
	}

	public delegate void HealAmountDelegate(Destroyable a_destroyable, Heal a_heal, bool a_modified);

	public delegate void HealDelegate(Destroyable a_destroyable, Heal a_heal);

	public delegate void HealthChangeDelegate(Destroyable a_destroyable, float a_delta);

	public delegate void MaxHealthChangeDelegate(Destroyable a_destroyable);

	/// <summary>
	/// With several subscribers, each one receives the value left by the previous one through the
	/// ref parameter.
	/// </summary>
	public delegate void ModifyDamageDelegate(ref float a_damage);

	public delegate void ModifyHealDelegate(ref float a_heal);

	public delegate void ModifyHealthDelegate(Destroyable a_destroyable, ref float a_health);

	public delegate void DestroyDelegate(Destroyable a_destroyable, ICombatEffectContainer a_container);

	public delegate void ReanimateDelegate(Destroyable a_destroyable);

	[SerializeField]
	private Transform m_onDestroyPrefab;

	[SerializeField]
	private Transform[] m_onDestroyActivate;

	[SerializeField]
	private Transform[] m_onDestroyDeactivate;

	[SerializeField]
	private bool m_hideModelOnDestroy;

	[SerializeField]
	private float m_killDamageMultiplier = 1.0f;

	public ModifiableFloat MaxHealth = 100;

	public ModifiableFloat MinHealth = 0;

	/// <summary>
	/// Counter rather than flag: ApplyDamage ignores damage whenever it is above zero.
	/// </summary>
	public int Invulnerable;

	public int DebugMenuInvulnerable;

	public int TakeMinDamage;

	public static DestroyDelegate OnDestroyableDestroyed;

	public static DamageAmountDelegate OnDestroyableDamaged;

	public static HealAmountDelegate OnDestroyableHealed;

	public static DamageAmountDelegate OnDestroyableDamageIgnored;

	private ModifyDamageDelegate m_modifyDamage;

	private ModifyHealDelegate m_modifyHeal;

	private ModifyHealthDelegate m_modifyMaxHealth;

	private DamageDelegate m_onDamaged;

	private DamageDelegate m_onDamageAttempted;

	private HealDelegate m_onHealed;

	private HealthChangeDelegate m_onHealthChanged;

	private MaxHealthChangeDelegate m_onMaxHealthChanged;

	private DestroyDelegate m_onDestroyed;

	private ReanimateDelegate m_onReanimated;

	private float	m_currentHealth;

	/// <summary>
	/// Effective maximum after ModifyMaxHealth; MaxHealth is only the base value.
	/// </summary>
	private float	m_maxHealth;

	private bool	m_started;

	private bool	m_forceKilled;

	private float	m_additionalKillDamage;

	private DamageType m_lastDamageTypeApplied;

	public ModifyDamageDelegate ModifyDamage
	{
		get
		{
			return m_modifyDamage;
		}
		set
		{
			m_modifyDamage = value;
		}
	}

	public ModifyHealDelegate ModifyHeal
	{
		get
		{
			return m_modifyHeal;
		}
		set
		{
			m_modifyHeal = value;
		}
	}

	public ModifyHealthDelegate ModifyMaxHealth
	{
		get
		{
			return m_modifyMaxHealth;
		}
		set
		{
			m_modifyMaxHealth = value;
		}
	}

	public DamageDelegate OnDamaged
	{
		get
		{
			return m_onDamaged;
		}
		set
		{
			m_onDamaged = value;
		}
	}

	public DamageDelegate OnDamageAttempted
	{
		get
		{
			return m_onDamageAttempted;
		}
		set
		{
			m_onDamageAttempted = value;
		}
	}

	public HealDelegate OnHealed
	{
		get
		{
			return m_onHealed;
		}
		set
		{
			m_onHealed = value;
		}
	}

	public HealthChangeDelegate OnHealthChanged
	{
		get
		{
			return m_onHealthChanged;
		}
		set
		{
			m_onHealthChanged = value;
		}
	}

	public MaxHealthChangeDelegate OnMaxHealthChanged
	{
		get
		{
			return m_onMaxHealthChanged;
		}
		set
		{
			m_onMaxHealthChanged = value;
		}
	}

	public DestroyDelegate OnDestroyed
	{
		get
		{
			return m_onDestroyed;
		}
		set
		{
			m_onDestroyed = value;
		}
	}

	public ReanimateDelegate OnReanimated
	{
		get
		{
			return m_onReanimated;
		}
		set
		{
			m_onReanimated = value;
		}
	}

	public float	CurrentHealth
	{
		get
		{
			return m_currentHealth;
		}
		set
		{
			var	old = m_currentHealth;

			m_currentHealth = value;
			// Delta is new minus old, so damage gives a negative value: 100 to 70 reports -30. It
			// fires even when the value is unchanged.
			m_onHealthChanged?.Invoke(this, m_currentHealth - old);
		}
	}

	public float	CurrentMaxHealth
	{
		get
		{
			return m_maxHealth;
		}
	}

	public float	HealthRatio
	{
		get
		{
			// Negative health counts as empty, and a zero maximum returns 0 to avoid dividing by
			// zero; 50 of 200 gives 0.25.
			return m_maxHealth > 0.0f ? Mathf.Max(0.0f, m_currentHealth) / m_maxHealth : 0.0f;
		}
		set
		{
			// Scales by the cached maximum and goes through CurrentHealth so OnHealthChanged
			// fires.
			CurrentHealth = m_maxHealth * value;
		}
	}

	public bool		IsDead
	{
		get
		{
			// Health is 0 until Start fills it, so m_started keeps a fresh object from counting as
			// dead.
			return m_started && m_currentHealth <= 0.0f;
		}
	}

	public DamageType LastDamageTypeApplied
	{
		get
		{
			return m_lastDamageTypeApplied;
		}

		private set
		{
			m_lastDamageTypeApplied = value;
		}
	}

	public int CanReanimate { get; set; }

	public bool ForceKilled { get { return m_forceKilled; } }

	public float AdditionalKillDamage { set { m_additionalKillDamage = value; } }

	private void Start()
	{
		// Uses the base value; modifiers are first applied by the next Update.
		m_maxHealth = MaxHealth;

		// Zero means nothing set health beforehand, so it starts full; a nonzero value set earlier
		// is kept.
		if (m_currentHealth == 0.0f)
		{
			HealthRatio = 1.0f;
		}

		m_started = true;
	}

	private void Update()
	{
		float	maxHealth = CalculateMaxHealth();

		if (maxHealth != m_maxHealth)
		{
			// Read before m_maxHealth changes so the ratio refers to the old maximum: 50 of 100 is
			// 0.5, and a new maximum of 200 gives 100 health.
			float	ratio = HealthRatio;

			m_maxHealth = maxHealth;

			HealthRatio = ratio;
		}
	}

	public void UpdateHealthFromPlayer(StatModification a_mod, float a_diff)
	{
		if (!m_forceKilled)
		{
			// Skipped after ForceKill so the player stat cannot refill a killed object.
			CurrentHealth = Player.Instance.Health.Get();
		}
	}

	public float CalculateMaxHealth()
	{
		float	max = MaxHealth;

		m_modifyMaxHealth?.Invoke(this, ref max);

		return max;
	}

	public void ApplyDamage(Damage a_damage, bool kill = false)
	{
		// Listeners hear blocked hits too, since this runs before the invulnerability check, but
		// not hits on the dead.
		if (m_onDamageAttempted != null && !IsDead)
		{
			m_onDamageAttempted(this, a_damage);
		}

		if (Invulnerable > 0 || IsDead)
		{
			OnDestroyableDamageIgnored?.Invoke(this, a_damage, kill);
			return;
		}

		if (kill)
		{
			// The kill path skips ModifyDamage; 20 with a multiplier of 1.5 and 10 extra becomes
			// 40.
			a_damage.Amount = a_damage.Amount * m_killDamageMultiplier + m_additionalKillDamage;
		}
		else
		{
			m_modifyDamage?.Invoke(ref a_damage.Amount);
		}

		// Receives the requested amount, before clamping.
		OnDestroyableDamaged?.Invoke(this, a_damage, kill);

		float	oldHealth = m_currentHealth;
		CurrentHealth = Mathf.Clamp(m_currentHealth - a_damage.Amount, MinHealth, m_maxHealth);
		// Rewrites Amount to the health actually lost: 30 health hit for 50 with MinHealth 0
		// reports 30. With MinHealth above zero this path cannot reach Die.
		a_damage.Amount = oldHealth - m_currentHealth;

		LastDamageTypeApplied = a_damage.DamageType;

		m_onDamaged?.Invoke(this, a_damage);

		// Damage callback
		if (a_damage.Container != null && a_damage.Container.Source != null)
		{
			Controller	controller = a_damage.Container.Source.GetComponent<Controller>();

			if (controller != null)
			{
				controller.Damaged(a_damage, this);
			}
		}

		if (m_currentHealth <= 0.0f)
		{
			Die(a_damage.Container);
		}
	}

	/// <summary>
	/// Skips ModifyHeal, the static healed event and the death check, and OnHealed gets the
	/// requested amount, not the clamped gain.
	/// </summary>
	public void ApplyHealNoModifiers(Heal a_heal)
	{
		if (IsDead)
		{
			return;
		}

		CurrentHealth = Mathf.Clamp(m_currentHealth + a_heal.Amount, MinHealth, m_maxHealth);
		m_onHealed?.Invoke(this, a_heal);
	}

	public void ApplyHeal(Heal a_heal)
	{
		if (IsDead)
		{
			return;
		}

		float oldHeal = a_heal.Amount;
		m_modifyHeal?.Invoke(ref a_heal.Amount);
		// Records whether any ModifyHeal subscriber changed the amount.
		bool modified = oldHeal != a_heal.Amount;

		float oldHealth = m_currentHealth;
		CurrentHealth = Mathf.Clamp(m_currentHealth + a_heal.Amount, MinHealth, m_maxHealth);
		// Actual gain: 90 health of 100 healed for 25 reports 10.
		a_heal.Amount = m_currentHealth - oldHealth;

		if (OnDestroyableHealed != null && a_heal.Amount > 0f)
		{
			OnDestroyableHealed(this, a_heal, modified);
		}

		m_onHealed?.Invoke(this, a_heal);

		// A heal that modifiers turned negative can bring health to zero and kill.
		if (m_currentHealth <= 0.0f)
		{
			Die(a_heal.Container);
		}
	}

	// Applies the max health change. Only a gain is added to the current health.
	public void ApplyMaxHealthChange(Heal a_heal)
	{
		if (IsDead)
		{
			return;
		}

		float healChange = a_heal.Amount;
		// Raises the base and resets the cache to it, dropping modifiers until the next Update. At
		// 80 of 100, +20 gives 100 of 120; -20 gives a maximum of 80 with health clamped to 80.
		MaxHealth += healChange;

		m_maxHealth = MaxHealth;

		// Only add new max health amount.
		CurrentHealth = Mathf.Clamp(m_currentHealth + (healChange > 0 ? healChange : 0), MinHealth, m_maxHealth);

		m_onMaxHealthChanged?.Invoke(this);

		if (m_currentHealth <= 0.0f)
		{
			Die(a_heal.Container);
		}
	}

	public void ForceKill(ICombatEffectContainer a_container)
	{
		// Set first so UpdateHealthFromPlayer stops overwriting health.
		m_forceKilled = true;

		Damage	damage = new Damage();
		damage.Container = a_container;
		// Records the health held before the kill as the damage dealt.
		damage.Amount = m_currentHealth;
		CurrentHealth = 0.0f;

		m_onDamaged?.Invoke(this, damage);

		// Damage callback
		if (damage.Container != null && damage.Container.Source != null)
		{
			Controller	controller = damage.Container.Source.GetComponent<Controller>();

			if (controller != null)
			{
				controller.Damaged(damage, this);
			}
		}

		Die(a_container);
	}

	/// <summary>
	/// Die calls this only when there is no Actor; OnActorResurrect below reverses exactly these
	/// toggles.
	/// </summary>
	public void OnActorDie()
	{
		foreach(Transform activate in m_onDestroyActivate)
		{
			activate.gameObject.SetActive(true);
		}

		foreach(Transform deactivate in m_onDestroyDeactivate)
		{
			deactivate.gameObject.SetActive(false);
		}
	}

	public void OnActorResurrect()
	{
		foreach(Transform activate in m_onDestroyActivate)
		{
			activate.gameObject.SetActive(false);
		}

		foreach(Transform deactivate in m_onDestroyDeactivate)
		{
			deactivate.gameObject.SetActive(true);
		}
	}

	public void Reanimate(float a_delay)
	{
		if (a_delay > 0.0f)
		{
			// Invoke resolves the name to the parameterless private Reanimate, which
			// CancelReanimate can still cancel while pending.
			Invoke("Reanimate", a_delay);
		}
		else
		{
			Reanimate();
		}
	}

	public void CancelReanimate()
	{
		CancelInvoke("Reanimate");
	}

	public void ManualReanimate()
	{
		// Only raises the callback; health and any dead action are left untouched.
		m_onReanimated?.Invoke(this);
	}

	private void Die(ICombatEffectContainer a_container)
	{
		// The instance callback runs before the static one.
		m_onDestroyed?.Invoke(this, a_container);
		OnDestroyableDestroyed?.Invoke(this, a_container);

		if (a_container != null && a_container.Source != null)
		{
			Controller	controller = a_container.Source.GetComponent<Controller>();

			if (controller != null)
			{
				controller.Killed(a_container, this);
			}
		}

		if (m_onDestroyPrefab != null)
		{
			Instantiate(m_onDestroyPrefab, transform.position, transform.rotation);
		}

		Actor	actor = GetComponent<Actor>();

		// Die().
		if (actor != null)
		{
			// With an Actor present, the object toggles are left to whatever handles the stimulus.
			actor.PostStimulus(new StimulusDeath());
		}
		else
		{
			OnActorDie();
		}
	}

	private void Reanimate()
	{
		// A negative CanReanimate or a finished encounter blocks reanimation.
		if (CanReanimate < 0 || CombatEncounter.Instance.IsComplete)
		{
			return;
		}

		GameState	state = Game.Instance.ActiveGameState;

		// Only while the level is playing or paused.
		if (!(state is GameState_Level_Play) && !(state is GameState_Level_Pause))
		{
			return;
		}

		AI			spawner = GetComponent<AI>();
		// An AI component without a spawner is never reanimated.
		if (spawner != null && spawner.Spawner == null)
		{
			return;
		}

		Actor	actor = GetComponent<Actor>();

		if (actor != null)
		{
			ActionDead	dead = actor.GetRunningAction<ActionDead>();

			if (dead != null)
			{
				// Reanimates when there is no ragdoll or the ragdoll is active; health itself is
				// not restored here.
				if (dead.Ragdoll == null || dead.IsRagdollActive)
				{
					dead.Reanimate();

					m_onReanimated?.Invoke(this);
				}
			}
		}
	}
}
