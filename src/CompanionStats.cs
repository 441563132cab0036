/*
 * Stores a companion's health and max health apart from its spawned body, and saves, loads or
 * initialises them from starting values. Apply pushes both onto an AI's Destroyable and subscribes
 * to its heal and damage events, so every change copies current health back into the Health stat.
 * Revert removes those subscriptions.
 */
using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

[RequireComponent(typeof(CompanionRef))]
public class CompanionStats : MonoBehaviour
{
	[SerializeField]
	private CompanionHealthStat m_health = null;
	[SerializeField]
	private CompanionMaxHealthStat m_maxHealth = null;

	[SerializeField]
	private float m_startingHealth = 100.0f;
	public float StartingHealth { get { return m_startingHealth; } }

    [SerializeField]
	private float m_startingMaxHealth = 100.0f;
	public float StartingMaxHealth { get { return m_startingMaxHealth; } }

	public CompanionHealthStat Health { get { return m_health; } }
	public CompanionMaxHealthStat MaxHealth { get { return m_maxHealth; } }

    public Fentera.Data.CompanionStatsData Save()
    {
        // A null max health is saved as 0.
        return new Fentera.Data.CompanionStatsData()
        {
            Health = Health.Get(),

			//NOTE: We save the max health as a flat value, then init from that at load time.  we don't want our max health to have modifiers x2 since we are saving the totals and sending them as raw values as the 'base' value for max health
			MaxHealth = (float)(MaxHealth.Get() ?? (ModifiableFloat)0.0f), 
        };
    }

    public void Load(Fentera.Data.CompanionStatsData a_data)
    {
        Health.Init(a_data.Health);
		MaxHealth.Init((ModifiableFloat)a_data.MaxHealth);
    }

    public void Init()
    {
        // Starts both stats from the inspector values.
        Health.Init(m_startingHealth);
        MaxHealth.Init((ModifiableFloat)m_startingMaxHealth);
    }

    public void Apply(AI a_ai)
    {
        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        if (destroyable != null)
        {
            destroyable.MaxHealth = MaxHealth.Get();

            // Health is clipped to the max on the body only: a stored health of 120 with a max of
            // 100 starts the body at 100.
            float lastHealth = Mathf.Min((float)MaxHealth.Get(), Health.Get());
            destroyable.CurrentHealth = lastHealth;

            destroyable.OnHealed += new Destroyable.HealDelegate(OnHealed);
            destroyable.OnDamaged += new Destroyable.DamageDelegate(OnDamaged);
        }
    }

    public void Revert(AI a_ai)
    {
        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        if (destroyable != null)
        {
            // Removing a new delegate built from the same method and instance unsubscribes the one
            // that Apply added.
            destroyable.OnHealed -= new Destroyable.HealDelegate(OnHealed);
            destroyable.OnDamaged -= new Destroyable.DamageDelegate(OnDamaged);
        }
    }

    private void OnHealed(Destroyable a_destroyable, Destroyable.Heal a_heal)
    {
        UpdateLastCompanionHealth(a_destroyable);
    }

    private void OnDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
    {
        UpdateLastCompanionHealth(a_destroyable);
    }

    private void UpdateLastCompanionHealth(Destroyable a_destroyable)
    {
        // Copies the body's health after each heal or damage, so a later Save reflects it.
        Health.Set(a_destroyable.CurrentHealth);
    }
}
