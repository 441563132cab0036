/*
 * Base type for one goal of a combat encounter. A host calls Prepare and then Init with the
 * encounter. Subclasses hook game events in OnInit and end the goal by calling Complete or Fail.
 * Both of those store the CompleteContext, copy its Success flag into the blackboard-bound
 * m_successVar, raise the matching delegate, log the Summary and then run OnFinished so subclasses
 * can detach their handlers. AddDefaultBBParameters and UpdateBBFields tie m_successVar to a
 * NodeCanvas blackboard variable named by SuccessVarName. An end-of-combat step can be queued
 * through the nested sequencable wrapper, and GetCards reports the cards the objective references.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Serializable]
public class CombatObjective : ICardHolder {
    #region CombatObjective_public_properties

    public ObjectiveDelegate OnObjectiveComplete { get; set; }
    public ObjectiveDelegate OnObjectiveFail { set; get; }

    public CombatEncounter.CompleteContext CompleteContext { get { return m_completeContext; } }
    
    public bool Optional { get { return m_optional; } }
    public virtual string Summary { get { return string.Empty; } }

    /// <summary>
    /// Exposes the blackboard parameter that ApplyContext writes each time the objective completes
    /// or fails.
    /// </summary>
    public BBParameter<bool> SuccessVar { get { return m_successVar; } }
    public virtual string SuccessVarName { get { return string.Empty; } }

    #endregion

    #region CombatObjective_variables

    [UnityEngine.SerializeField] public bool m_optional;
    protected CombatEncounter m_combatEncounter;
    [UnityEngine.SerializeField] public BBParameter<bool> m_successVar = new BBParameter<bool>();
    private CombatEncounter.CompleteContext m_completeContext;
    #endregion

    #region CombatObjective_public_methods

    public delegate void ObjectiveDelegate(CombatObjective a_objective, CombatEncounter.CompleteContext a_completeContext);

    #region CombatObjective_events_1

    public void Prepare(Action a_callback) {
        OnPrepare(a_callback);
    }

    /// <summary>
    /// m_combatEncounter is set before OnInit so subclasses can subscribe to encounter events
    /// there. The base OnInit never calls a_callback, so an override must invoke it or the caller
    /// is left waiting.
    /// </summary>
    public void Init(CombatEncounter a_combatEncounter, Action a_callback) {
        m_combatEncounter = a_combatEncounter;
        OnInit(a_callback);
    }

    /// <summary>
    /// Binds the BBParameter fields on this object, m_successVar among them, to the given
    /// blackboard and its nested blackboards.
    /// </summary>
    public void UpdateBBFields(IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards) {
        BBParameter.SetBBFields(this, a_blackboard, a_nestedBlackboards);
    }

    #endregion

    #endregion

    #region CombatObjective_protected_methods

    protected void Complete(CombatEncounter.CompleteContext a_completeContext) {
        // The context is applied first so that listeners and CompleteContext already see the final
        // Success value.
        ApplyContext(a_completeContext);
        
        if (OnObjectiveComplete != null) {
            OnObjectiveComplete(this, m_completeContext);
        }

        UnityEngine.Debug.Log("Completed Objective: " + Summary);
        // Runs last, after the listeners, so subclass cleanup such as unsubscribing happens only
        // once the result has been published.
        OnFinished();
    }

   protected void Fail(CombatEncounter.CompleteContext a_completeContext)
   {
        ApplyContext(a_completeContext);
        
        if (OnObjectiveFail != null)
        {
            OnObjectiveFail(this, m_completeContext);
        }

        UnityEngine.Debug.Log("Failed Objective: " + Summary);
        OnFinished();
    }

    private void ApplyContext(CombatEncounter.CompleteContext a_completeContext) {
        m_completeContext = a_completeContext;
        // Mirrors the outcome into the blackboard, so graphs reading the variable named
        // SuccessVarName see whether the objective succeeded.
        m_successVar.value = m_completeContext.Success;
    }
    #endregion

    #region CombatObjective_public_methods_2

    public void AddDefaultBBParameters(IBlackboard a_blackboard) {
        // Adds a bool variable named SuccessVarName when one is missing and points m_successVar at
        // it. An empty name, which is the base default, adds nothing. If the variable already
        // exists, m_successVar's name is left untouched here.
        if (!string.IsNullOrEmpty(SuccessVarName)	&&
            a_blackboard.GetVariable<bool>(SuccessVarName) == null) {
            a_blackboard.AddVariable(SuccessVarName, typeof(bool));
            m_successVar.name = SuccessVarName;
        }
    }

    #endregion

    #region CombatObjective_protected_methods_2

    /// <summary>
    /// Default preparation finishes at once by invoking the callback, if one is given.
    /// </summary>
    protected virtual void OnPrepare(Action a_callback) {
        if (a_callback != null) {
            a_callback();
        }
    }
    protected virtual void OnInit(Action a_callback) { }
    protected virtual void OnFinished() { }
    public virtual void OnExitCombat() { }

    #endregion
    #region EndCombatTaskSequencable
    /// <summary>
    /// Adapts OnEndCombatTask to ISequencable so it can run as a step in a sequence. IsValid
    /// returns true unconditionally.
    /// </summary>
    public class EndCombatTaskSequencable : ISequencable {
        CombatObjective m_objective;
        public EndCombatTaskSequencable(CombatObjective a_objective) {
            m_objective = a_objective;
        }
        
        public void Begin(Action a_callback) {
            m_objective.OnEndCombatTask(a_callback);
        }

        public bool IsValid() {
            return true;
        }
    }
    #endregion

    #region EndCombatTask
    /// <summary>
    /// Default end-of-combat work is empty and calls back immediately. Overrides must invoke
    /// a_callback when they are done.
    /// </summary>
    public virtual void OnEndCombatTask(Action a_callback) {
        if (a_callback != null) {
            a_callback();
        }
    }
    #endregion

    #region ICardHolder

    /// <summary>
    /// Get all cards held by this objective
    /// </summary>
    public virtual IEnumerable<Card> GetCards()
    {
        // The base objective references no cards.
        yield break;
    }

    #endregion
}
