/*
 * Completes when the player reaches any exit trigger in the scene. OnInit subscribes to the
 * triggers already found and to a static event that reports triggers enabled later. Each trigger
 * is hooked once and kept in m_exitTriggers so OnFinished can unhook them all.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;


[Name("Exit Trigger")]
public class CombatObjectiveExitTrigger : CombatObjective {
    #region CombatObjectiveExitTrigger_public_properties

    public override string Summary {
        get { return "Reach the Exit Trigger"; }
    }

    public override string SuccessVarName {
        get { return "Exit Trigger Objective Success"; }
    }

    public ExitTrigger CompletionTrigger {
        get { return m_completionTrigger; }
    }
    #endregion

    #region CombatObjectiveExitTrigger_variables

    private ExitTrigger m_completionTrigger;
    private List<ExitTrigger> m_exitTriggers = new List<ExitTrigger>();

    #endregion

    #region CombatObjectiveExitTrigger_protected_methods

    protected override void OnInit(System.Action a_callback) {
        ExitTrigger.OnTriggerExitEnabled += OnExitTriggerEnabled;
        // FindObjectsOfType returns only active objects, so triggers enabled afterwards arrive
        // through OnTriggerExitEnabled instead.
        ExitTrigger[] exitTriggers = UnityEngine.Object.FindObjectsOfType<ExitTrigger>();

        foreach (ExitTrigger trigger in exitTriggers) {
            SubscribeToTrigger(trigger);
        }

        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        ExitTrigger.OnTriggerExitEnabled -= OnExitTriggerEnabled;

        foreach (ExitTrigger exitTrigger in m_exitTriggers) {
            exitTrigger.OnComplete -= OnExitTriggerComplete;
        }
    }
    #endregion

    #region CombatObjectiveExitTrigger_private_methods

    private void SubscribeToTrigger (ExitTrigger a_trigger) {
        a_trigger.OnComplete += OnExitTriggerComplete;
        m_exitTriggers.Add(a_trigger);
    }

    private void OnExitTriggerEnabled (ExitTrigger a_trigger) {
        // Guards against hooking a trigger twice when it was already found during init.
        if (!m_exitTriggers.Contains(a_trigger)) {
            SubscribeToTrigger(a_trigger);
        }
    }

    // This is the real trigger for this task. You're complete when reaching the trigger
    private void OnExitTriggerComplete (ExitTrigger a_exitTrigger) {
        // Recorded even when there is no listener, so CompletionTrigger holds the last trigger
        // reached. Its GameObject becomes the context's final object.
        m_completionTrigger = a_exitTrigger;

        if (OnObjectiveComplete != null) {
            CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
                FinalObject = m_completionTrigger.gameObject,
                FinalEffectContainer = null,
                Success = true
            };

            Complete(completeContext);
        }
    }
    #endregion
}
