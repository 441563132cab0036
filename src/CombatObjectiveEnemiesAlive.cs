/*
 * Decides the combat outcome from which enemies are still alive each time one dies. Spawned AIs
 * are tracked together with their Controller. On each death the AI is removed, and Evaluate checks
 * the survivors under Any or All mode. It compares them either against m_aiPrefabs by reference id
 * or, when that list is empty, against the m_creatureType flags. Every evaluation ends in Complete
 * or Fail with the computed result. The task property lets a NodeCanvas editor assign m_condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;
using NodeCanvas.Framework;


[Name("Enemies Alive")]
public class CombatObjectiveEnemiesAlive : CombatObjective, ITaskAssignable<ConditionTask> {
    #region CombatObjectiveEnemiesAlive_public_properties

    public enum Mode {
        Any,
        All,
    }

    public override string Summary {
        get {
            string summary = string.Empty;
            string creatures = string.Empty;

            if (m_aiPrefabs.Count > 0) {
                foreach (AIRefLink ai in m_aiPrefabs) {
                    AIRef r = ai.Resolve();
                    // Unresolved links are left out of the listing.
                    if (r) { creatures += r.name + ", "; }
                }
                
            }
            else {
                foreach (CreatureType value in Enum.GetValues(typeof(CreatureType))) {
                    // Flag test: a value is listed when it shares any bit with m_creatureType.
                    if ((m_creatureType & value) != 0) {
                        creatures += value + ", ";
                    }
                }
            }

            // Drops the trailing separator, so "A, B, " becomes "A, B".
            creatures = creatures.TrimEnd(new char[] { ',', ' ' });

            switch (m_mode) {
                case Mode.Any:
                    summary = "Any surviving enemies are " + creatures; break;
                case Mode.All:
                    summary = "All surviving enemies are " + creatures; break;
            }

            return summary;
        }
    }

    public override string SuccessVarName {
        get { return "Enemies Alive Success"; }
    }

    public Task task {
        get { return m_condition; }
        // A task that is not a ConditionTask is stored as null.
        set { m_condition = value as ConditionTask; }
    }
    #endregion

    #region CombatObjectiveEnemiesAlive_variables

    [UnityEngine.SerializeField] public Mode m_mode;
    [UnityEngine.SerializeField] public ConditionTask m_condition;
    [UnityEngine.SerializeField] public CreatureType m_creatureType;
    [UnityEngine.SerializeField] public List<AIRefLink> m_aiPrefabs = new List<AIRefLink>();

    private Dictionary<AI, Controller> m_enemyControllers = new Dictionary<AI, Controller>();

    #endregion

    #region CombatObjectiveEnemiesAlive_protected_methods

    protected override void OnInit(System.Action a_callback) {
        m_combatEncounter.OnEnemySpawnerCreated += OnSpawnerCreated;

        if (a_callback != null) {
            a_callback();
        }
    }
    #endregion

    #region CombatObjectiveEnemiesAlive_private_methods

    private void OnSpawnerCreated (AISpawner a_spawner) {
        a_spawner.OnAISpawned += OnAISpawned;
    }

    private void OnAISpawned(AI a_ai) {
        // Dictionary.Add throws if the same AI is reported twice.
        m_enemyControllers.Add(a_ai, a_ai.GetComponent<Controller>());

        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        destroyable.OnDestroyed += OnEnemyKilled;
    }

    private void OnEnemyKilled (Destroyable a_destroyable, ICombatEffectContainer a_container) {
        a_destroyable.OnDestroyed -= OnEnemyKilled;
        // Removed before evaluating, so the dead enemy no longer counts as a survivor.
        m_enemyControllers.Remove(a_destroyable.GetComponent<AI>());
        Evaluate();
    }

    private void Evaluate () {
        bool success;

        if (m_aiPrefabs.Count > 0) {
            if (m_mode == Mode.All) {
                // All over an empty set is true, so in All mode the last death yields success. Any
                // over an empty set is false, so in Any mode the last death yields failure.
                success = m_enemyControllers.Keys.All(a => {
                    // An AI matches when its reference id equals the id of any listed prefab.
                    return m_aiPrefabs.Any(p => { return a.Ref.Id == p.Resolve().Id; });
                });
            }
            else if (m_mode == Mode.Any) {
                success = m_enemyControllers.Keys.Any(a => {
                    return m_aiPrefabs.Any(p => { return a.Ref.Id == p.Resolve().Id; });
                });
            }
            else {
                success = false;
            }
        }
        else {
            if (m_mode == Mode.All) {
                // A controller matches when its CreatureType shares at least one flag with
                // m_creatureType.
                success = m_enemyControllers.Values.All(c => !((c.CreatureType & m_creatureType) == 0));
            }
            else if (m_mode == Mode.Any) {
                success = m_enemyControllers.Values.Any(c => !((c.CreatureType & m_creatureType) == 0));
            }
            else {
                success = false;
            }
        }

        CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
            Success = success,
        };

        if (success) {
            Complete(completeContext);
        }
        else {
            Fail(completeContext);
        }
    }
    #endregion
}
