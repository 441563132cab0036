/*
 * Checks whether an action is running, in one of two modes fixed in Awake. The first mode watches
 * one serialized action instance. The second matches any action whose type derives from the type
 * named by m_actionTypeName. In type mode, the matches are cached from the context actor's active
 * action tree through the ContextActor setter. This happens in Start for Owner, and again in Check
 * whenever another context resolves to a different actor. A category mask can narrow the match.
 * m_notIsCompleting makes a matched ActionDisabled count only while it is not completing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[TaxonomyDescription("Checks For If An Action Or Actions Of Set Type Are Running")]
public class ConditionRunningAction : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private Fentera.Action m_actionInstance;
    [SerializeField] private string m_actionTypeName;
    [SerializeField] private bool m_notIsCompleting;
    /// <summary>
    /// None disables category filtering; any other mask requires at least one shared bit.
    /// </summary>
    [SerializeField, HideInInspector] private Fentera.Action.Category m_categories = Fentera.Action.Category.None;

    private Actor m_contextActor;
    private Type m_actionType;
    /// <summary>
    /// Actions from the context actor's tree that derive from m_actionType; rebuilt only through
    /// the ContextActor setter.
    /// </summary>
    private Fentera.Action[] m_actionsOfType;
    /// <summary>
    /// Set once in Awake; when true, Check ignores the type name and the context entirely.
    /// </summary>
    private bool m_checkActionInstance;

    public Fentera.Action.Category Categories
    {
        get { return m_categories; }
        set { m_categories = value; }
    }

    /// <summary>
    /// Assigning an actor rescans its active action tree once so Check only walks the cached list;
    /// with no actor or no resolved type the list becomes empty.
    /// </summary>
    private Actor ContextActor
    {
        set
        {
            m_contextActor = value;

            if (!object.ReferenceEquals(m_contextActor, null) && m_actionType != null)
            {
                var actions = m_contextActor.BehaviourTree.ActiveActionTree.Actions;
                List<Fentera.Action> derivedActions = new List<Fentera.Action>();
                foreach (Fentera.Action action in actions)
                {
                    Type actionOther = action.GetType();
                    if (m_actionType.IsAssignableFrom(actionOther))
                    {
                        derivedActions.Add(action);
                    }
                }

                m_actionsOfType = derivedActions.ToArray();
            }
            else
            {
                m_actionsOfType = new Fentera.Action[0];
            }
        }
    }

    private void Awake()
    {
        if (!string.IsNullOrEmpty(m_actionTypeName))
        {
            string actionName = m_actionTypeName;
            // Type.GetType returns null for a name it cannot resolve, and type mode then always
            // fails.
            m_actionType = Type.GetType(actionName);
        }

        m_checkActionInstance = !object.ReferenceEquals(m_actionInstance, null);
    }

    protected override void Start()
    {
        base.Start();

        // For non-Owner contexts null is assigned here, leaving an empty list until Check resolves
        // an actor.
        if (!m_checkActionInstance)
        {
            Actor contextActor = null;
            if (m_context == BehaviourUtils.Context.Owner)
            {
                contextActor = BehaviourUtils.GetActor(this);
            }

            ContextActor = contextActor;
        }
    }

    public override bool Check()
    {
        // Instance mode passes when the assigned action runs and, if a mask is set, shares a
        // category with it.
        if (m_checkActionInstance)
        {
            if (!m_actionInstance.IsRunning)
            {
                return false;
            }

            if (m_categories != Fentera.Action.Category.None && (m_actionInstance.Categories & m_categories) == 0)
            {
                return false;
            }

            return true;
        }

        if (m_actionType != null)
        {
            if (m_context != BehaviourUtils.Context.Owner)
            {
                Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
                if (object.ReferenceEquals(contextActor, null))
                {
                    return false;
                }

                // The rescan happens only when the resolved actor changes; since m_contextActor
                // starts null here, the first successful lookup always triggers it.
                if (!object.ReferenceEquals(contextActor, m_contextActor))
                {
                    ContextActor = contextActor;
                }
            }

            Fentera.Action actionOfType = null;
            // The first running match in list order wins; with a mask, the first running one that
            // shares a category wins.
            if (m_categories == Fentera.Action.Category.None)
            {
                foreach (Fentera.Action actionPart in m_actionsOfType)
                {
                    if (actionPart.IsRunning)
                    {
                        actionOfType = actionPart;
                        break;
                    }
                }
            }
            else
            {
                foreach (Fentera.Action actionPart in m_actionsOfType)
                {
                    if (actionPart.IsRunning && (actionPart.Categories & m_categories) != 0)
                    {
                        actionOfType = actionPart;
                        break;
                    }
                }
            }
            
            if (object.ReferenceEquals(actionOfType, null))
            {
                return false;
            }

            // Applies only when the match is an ActionDisabled; a match of any other type still
            // passes.
            if (m_notIsCompleting)
            {
                ActionDisabled actionDisabled = actionOfType as ActionDisabled;
                if (!object.ReferenceEquals(actionDisabled, null))
                {
                    return !actionDisabled.IsCompleting;
                }
            }

            return true;
        }

        // Reached when no type name was given or it did not resolve.
        return false;
    }
}
