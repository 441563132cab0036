/*
 * Health objective over the total health of every enemy spawned during the encounter. Each AI from
 * a spawner created by the encounter is recorded and its health at spawn is added to
 * m_startingHealth. Its damage event then feeds the base OnDamaged check, which reads the sums
 * below.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;


[Name("Combined Enemy Health")]
public class CombatObjectiveCombinedEnemyHealth : CombatObjectiveHealth {
    #region CombatObjectiveCombinedEnemyHealth_public_properties

    public override string SourceName { get { return "Combined Enemy"; } }

    #endregion

    #region CombatObjectiveCombinedEnemyHealth_variables

    private List<Destroyable> m_enemyDestroyables = new List<Destroyable>();

    #endregion

    #region CombatObjectiveCombinedEnemyHealth_protected_methods

    protected override void OnInit(System.Action a_callback) {
        m_combatEncounter.OnEnemySpawnerCreated += OnSpawnerCreated;

        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        m_combatEncounter.OnEnemySpawnerCreated -= OnSpawnerCreated;
    }

    /// <summary>
    /// Ignores the damaged enemy and sums all tracked enemies, so the thresholds apply to the
    /// group. For example, enemies at 40 and 60 give 100.
    /// </summary>
    protected override float GetCurrentHealth(Destroyable a_destroyable) {
        float health = 0f;
        
        foreach (Destroyable destroyable in m_enemyDestroyables) {
            health += destroyable.CurrentHealth;
        }

        return health;
    }

    protected override float GetMaxHealth(Destroyable a_destroyable) {
        float health = 0f;

        foreach (Destroyable destroyable in m_enemyDestroyables) {
            health += destroyable.MaxHealth;
        }

        return health;
    }

    #endregion

    #region CombatObjectiveCombinedEnemyHealth_private_methods

    private void OnSpawnerCreated(AISpawner a_spawner) {
        a_spawner.OnAISpawned += OnAISpawned;
    }

    private void OnAISpawned(AI a_ai) {
        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        
        m_enemyDestroyables.Add(destroyable);

        // The starting total grows as enemies spawn, so a By threshold is measured from the health
        // of all enemies spawned so far.
        m_startingHealth +=destroyable.CurrentHealth;

        destroyable.OnDamaged += OnDamaged;
    }

    #endregion
}
