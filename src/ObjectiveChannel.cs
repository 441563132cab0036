/*
 * Models a channel of ordered objectives, in which an index selects the current objective and each
 * objective holds its own state. Changing the index or an objective's state fires the matching
 * delegate only when the value actually changes. Save and Load copy the index and each objective's
 * state to and from data objects. Load applies the states before the index, so listeners told of
 * the new index see the loaded states. Objective text switches to a plural form driven by a bound
 * integer.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectiveChannel
{
    public enum VariableBehaviourType
    {
        Incremental,
        Decremental,
    }

    [Serializable]
    public class Objective : ISerializationCallbackReceiver
    {
        public enum StateType
        {
            InProgress,
            Failed,
            Complete,
        }
        public delegate void StateDelegate(StateType a_state);

        [SerializeField]
        private string m_spriteName;
        [SerializeField]
        [IncludeParseVariables]
        private VariableString m_text = new VariableString();
        [SerializeField]
        [IncludeParseVariables]
        private VariableString m_pluralText = new VariableString();
        [SerializeField]
        [HideInInspector]
        public string m_pluralVarString; //deprecated
        [SerializeField]
        [HideInInspector]
        public BBParameter<int> m_pluralVar = new BBParameter<int>();

        private StateType m_state;
        public StateDelegate OnSetState;

        public VariableString SingleText { get { return m_text; } }
        public VariableString PluralText { get { return m_pluralText; } }
        public BBParameter<int> PluralVar { get { return m_pluralVar; } set { m_pluralVar = value; } }

        public string SpriteName { get { return m_spriteName; } set { m_spriteName = value; } }
        public StateType State { get { return m_state; } }

        public VariableString Text
        {
            get
            {
                // Plural text is used only when it has a key and the bound value is set and not 1;
                // for example, 0 or 3 select the plural form and 1 selects the single form.
                if (PluralText.HasKey && PluralVar.isNull == false && PluralVar.isNone == false && PluralVar.value != 1)
                {
                    return PluralText;
                }
                else
                {
                    return SingleText;
                }
            }
        }

        public ObjectiveData Save()
        {
            ObjectiveData data = new ObjectiveData();
            // The state is stored as its integer value, so reordering StateType changes what saved
            // data means.
            data.State = (int)State;
            return data;
        }

        public void Load(ObjectiveData a_data)
        {
            m_state = (StateType)a_data.State;
        }

        public void SetState(StateType a_state)
        {
            // Setting the current state again does nothing and raises no notification.
            if (m_state != a_state)
            {
                m_state = a_state;
                if (OnSetState != null)
                {
                    OnSetState(m_state);
                }
            }
        }

        #region ISerializationCallbackReceiver

        public void OnAfterDeserialize()
        {
            // When the old string is present, it overrides the deserialized m_pluralVar on every
            // load.
            if (string.IsNullOrEmpty(m_pluralVarString) == false)
            {
                m_pluralVar = JSONSerializer.Deserialize<BBParameter<int>>(m_pluralVarString);
            }
        }

        public void OnBeforeSerialize()
        {
        }

        #endregion
    }
    public delegate void ObjectiveDelegate(ObjectiveChannel a_channel, Objective a_objective);
    [IncludeParseVariables]
    [SerializeField]
    private List<Objective> m_objectives = new List<Objective>();
    [SerializeField]
    private VariableBehaviourType m_variableBehaviour;

    private StringLibrary m_stringLibrary;
    /// <summary>
    /// -1 means no objective is selected; CurrentObjective returns null for it and for any
    /// out-of-range index.
    /// </summary>
    private int m_index = -1;

    public ObjectiveDelegate OnObjectiveSet;

    public List<Objective> Objectives { get { return m_objectives; } }
    public int Index { get { return m_index; } }
    public VariableBehaviourType VariableBehaviour { get { return m_variableBehaviour; } set { m_variableBehaviour = value; } }
    public StringLibrary StringLibrary { get { return m_stringLibrary; } set { m_stringLibrary = value; } }

    public Objective CurrentObjective
    {
        get
        {
            if (m_index < 0 || m_index >= m_objectives.Count)
            {
                return null;
            }
            return Objectives[m_index];
        }
    }

    /// <summary>
    /// Starts with one default objective, so a newly constructed channel's list is never empty.
    /// </summary>
    public ObjectiveChannel()
    {
        // ensure that we always have a default objective
        m_objectives.Add(new Objective());
    }

    public ObjectiveChannelData Save()
    {
        ObjectiveChannelData data = new ObjectiveChannelData();
        data.Index = m_index;
        for (int i = 0; i < Objectives.Count; ++i)
        {
            data.ObjectiveData.Add(Objectives[i].Save());
        }
        return data;
    }

    public void Load(ObjectiveChannelData a_data)
    {
        // The channel needs at least as many objectives as there are saved entries, or indexing
        // throws; extra objectives keep their current state.
        for (int i = 0; i < a_data.ObjectiveData.Count; ++i)
        {
            Objectives[i].Load(a_data.ObjectiveData[i]);
        }
        // Setting the index last fires OnObjectiveSet after every state is loaded; an unchanged
        // index fires nothing.
        SetIndex(a_data.Index);
    }

    public void SetIndex(int a_targetIndex)
    {
        if (m_index != a_targetIndex)
        {
            m_index = a_targetIndex;
            if (OnObjectiveSet != null)
            {
                // Passes the objective at the new index, which is null when that index is out of
                // range.
                OnObjectiveSet(this, CurrentObjective);
            }
        }
    }
}
