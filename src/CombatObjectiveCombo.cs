/*
 * Completes when the player's combo counter reaches m_requiredCombo, optionally making every enemy
 * spawned meanwhile invulnerable. OnInit subscribes to the combo counter and, when that option is
 * on, to new enemy spawners. Spawners are remembered so OnFinished can detach their spawn handlers
 * and clear the list.
 */
using ParadoxNotion.Design;
using System.Collections.Generic;


[System.Serializable]
[Name("Combo")]
public class CombatObjectiveCombo : CombatObjective {
    #region CombatObjectiveCombo_public_properties

    public override string Summary { get { return "Reach a combo of " + m_requiredCombo; } }

    public override string SuccessVarName { get { return "Combo Objective Success"; } }

    public int RequiredCombo { get { return m_requiredCombo; } }

    #endregion

    #region CombatObjectiveCombo_variables

    [UnityEngine.SerializeField] public int m_requiredCombo;
    [UnityEngine.SerializeField] public bool m_invulnerableEnemies = true;
    private int m_highestCombo = 0;
    private List<AISpawner> m_spawners = new List<AISpawner>();
    #endregion

    #region CombatObjectiveCombo_protected_methods

    protected override void OnInit(System.Action a_callback) {
        if (m_invulnerableEnemies) {
            m_combatEncounter.OnEnemySpawnerCreated += OnSpawnerCreated;
        }

        PlayerController.Instance.Combat.ComboCounterChanged += OnPlayerComboCounterChanged;

        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        if (m_invulnerableEnemies) {
            m_combatEncounter.OnEnemySpawnerCreated -= OnSpawnerCreated;
        }

        foreach (AISpawner spawner in m_spawners) {
            spawner.OnAISpawned -= OnAISpawned;
        }
        m_spawners.Clear();

        PlayerController.Instance.Combat.ComboCounterChanged -= OnPlayerComboCounterChanged;
    }
    #endregion

    #region CombatObjectiveCombo_private_methods

    private void OnPlayerComboCounterChanged(PlayerCombat a_playerCombat, int a_comboCounter, int a_lastCounter) {
        // Only the peak matters, so a combo that later drops still counts.
        if (a_comboCounter > m_highestCombo) {
            m_highestCombo = a_comboCounter;
        }

        // For example, with a required combo of 5, counters of 3 and then 5 complete on the 5.
        // Without an OnObjectiveComplete listener nothing happens, and the handlers stay attached.
        if (m_highestCombo >= m_requiredCombo && OnObjectiveComplete != null) {
            CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
                FinalObject = null,
                FinalEffectContainer = null,
                Success = true,
            };
            
            Complete(completeContext);
        }
    }

    private void OnSpawnerCreated(AISpawner a_spawner) {
        a_spawner.OnAISpawned += OnAISpawned;
        m_spawners.Add(a_spawner);
    }

    private void OnAISpawned(AI a_ai) {
        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        if (destroyable != null) {
            // Invulnerable is a counter, so this adds one level instead of overwriting other
            // sources. AIs without a Destroyable are skipped.
            destroyable.Invulnerable++;
        }
    }
    #endregion
}
