/*
 * Completes when the encounter has no active enemy spawners left. Each spawner the encounter
 * creates is watched, and the check runs when it completes. The context therefore carries the
 * final object and effect container of the last spawner to finish.
 */
using ParadoxNotion.Design;


[Name("Kill 'Em All")]
public class CombatObjectiveKillAll : CombatObjective {
    #region CombatObjectiveKillAll_public_properties

    public override string Summary { get { return "Kill All Enemies"; } }

    public override string SuccessVarName { get { return "Kill All Objective Success"; } }
    #endregion

    #region CombatObjectiveKillAll_protected_methods

    /// <summary>
    /// Sealed so subclasses cannot skip the spawner subscription. They customize through Setup
    /// instead, which must invoke the callback.
    /// </summary>
    protected sealed override void OnInit(System.Action a_callback) {
        m_combatEncounter.OnEnemySpawnerCreated += OnSpawnerCreated;
        Setup(a_callback);
    }

    protected virtual void Setup(System.Action a_callback) {
        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        m_combatEncounter.OnEnemySpawnerCreated -= OnSpawnerCreated;
    }
    #endregion

    #region CombatObjectiveKillAll_private_methods

    private void OnSpawnerCreated (AISpawner a_spawner) {
        a_spawner.OnAISpawnerCompleted += OnSpawnerComplete;
    }

    private void OnSpawnerComplete (AISpawner a_spawner, UnityEngine.GameObject a_finalObject, ICombatEffectContainer a_finalEffectContainer) {
        // Needs both zero active spawners and a listener; otherwise this spawner's completion
        // passes without effect.
        if (m_combatEncounter.NumberOfActiveEnemySpawners == 0 && OnObjectiveComplete != null) {
            CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
                FinalObject = a_finalObject,
                FinalEffectContainer = a_finalEffectContainer,
                Success = true,
            };

            Complete(completeContext);
        }
    }
    #endregion
}
