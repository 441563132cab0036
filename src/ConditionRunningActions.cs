/*
 * Passes when any action in a combined list is running, optionally only those sharing a category
 * with m_categories. The list holds every serialized instance, plus each tree action whose type
 * derives from a named type. Those tree actions come from the context actor's active action tree.
 * It is built through the ContextActor setter, in Start for Owner, and in Check whenever a
 * non-Owner context resolves to a different actor. Names that do not resolve to a type are dropped
 * in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Category = Fentera.Action.Category;

[TaxonomyDescription("Checks For If An Any Of Set Actions Are Running")]
public class ConditionRunningActions : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private Fentera.Action[] m_actionInstances;
    [SerializeField] private string[] m_actionTypeNames;
    [SerializeField, EnumFlag] private Fentera.Action.Category m_categories = Fentera.Action.Category.None;

    private Actor m_contextActor;
    private Fentera.Action[] m_actions;
    private Type[] m_actionTypes;

    public Fentera.Action.Category Categories
    {
        get { return m_categories; }
        set { m_categories = value; }
    }

    private Actor ContextActor
    {
        set
        {
            m_contextActor = value;

            // Serialized instances always come first and stay even with no actor; the Contains
            // test stops a tree action already listed from being added twice.
            List<Fentera.Action> defiantActions = new List<Fentera.Action>();
            defiantActions.AddRange(m_actionInstances);

            if (!object.ReferenceEquals(m_contextActor, null))
            {
                var actions = m_contextActor.BehaviourTree.ActiveActionTree.Actions;
                foreach (Fentera.Action action in actions)
                {
                    if (defiantActions.Contains(action))
                    {
                        continue;
                    }

                    Type actionOther = action.GetType();
                    // The break adds an action once even when it derives from several listed
                    // types.
                    foreach(Type actionType in m_actionTypes)
                    {
                        if (actionType.IsAssignableFrom(actionOther))
                        {
                            defiantActions.Add(action);
                            break;
                        }
                    }
                }
            }

            m_actions = defiantActions.ToArray();
        }
    }

    private void Awake()
    {
        List<Type> types = new List<Type>();
        foreach (string actionName in m_actionTypeNames)
        {
            string actualActionName = actionName;
            Type actionType = Type.GetType(actualActionName);
            if (actionType != null)
            {
                types.Add(actionType);
            }
        }

        m_actionTypes = types.ToArray();
    }

    protected override void Start()
    {
        base.Start();

        Actor contextActor = null;
        if (m_context == BehaviourUtils.Context.Owner)
        {
            contextActor = BehaviourUtils.GetActor(this);
        }

        ContextActor = contextActor;
    }

    public override bool Check()
    {
        // Re-resolving is skipped when no type names resolved, since the list then holds only the
        // fixed instances.
        if (m_context != BehaviourUtils.Context.Owner && m_actionTypes.Length > 0)
        {
            Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
            if (object.ReferenceEquals(contextActor, null))
            {
                return false;
            }

            // Rebuild only on a change of actor; m_contextActor starts null for non-Owner
            // contexts, so the first resolved actor always triggers it.
            if (!object.ReferenceEquals(contextActor, m_contextActor))
            {
                ContextActor = contextActor;
            }
        }

        // With None any running action counts; otherwise its categories must share at least one
        // bit with the mask.
        if (m_categories == Category.None)
        {
            foreach (Fentera.Action action in m_actions)
            {
                if (action.IsRunning)
                {
                    return true;
                }
            }
        }
        else
        {
            foreach (Fentera.Action action in m_actions)
            {
                if (action.IsRunning && (action.Categories & m_categories) != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
