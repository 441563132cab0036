/*
 * Picks random starting values for blackboard parameters. Each entry pairs a target parameter with
 * a list of candidate values, and Apply writes one randomly chosen candidate into each target.
 * Awake passes this object and the IBlackboard on the same GameObject to BBParameter.SetBBFields,
 * and deserialization can rebuild the entry list from a JSON string.
 */
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using System;

public class BlackboardInit : MonoBehaviour , ISerializationCallbackReceiver
{
    [Serializable]
    public class BBParameterInit
    {
        public BBParameter<object> Parameter;

        public List<BBParameter> Values = new List<BBParameter>();
    }

    [SerializeField]
    [HideInInspector]
    private string m_bbParametersString;

    [SerializeField]
    [IncludeParseVariables]
    private List<BBParameterInit> m_bbParameters = new List<BBParameterInit>();

    public List<BBParameterInit> BBParameters
    {
        get { return m_bbParameters; }
    }

    public IBlackboard Blackboard
    {
        get { return GetComponent<IBlackboard>(); }
    }

    private void Awake()
    {
        UpdateBBFields();
    }

    public void UpdateBBFields()
    {
        NodeCanvas.Framework.BBParameter.SetBBFields(this, Blackboard);
    }

    public void Apply()
    {
        for( int i = 0; i < m_bbParameters.Count; ++i )
        {
            BBParameterInit parameter = m_bbParameters[i];
            // Entries with no target, a target whose refType is null, or no candidates are
            // skipped, and no value is written for them.
            if( parameter.Parameter == null ||
                parameter.Parameter.refType == null ||
                parameter.Values.Count <= 0 )
            {
                continue;
            }

            // Random.Range with int arguments excludes the upper bound, so with 3 candidates the
            // index is 0, 1 or 2.
            BBParameter value = parameter.Values[UnityEngine.Random.Range( 0, parameter.Values.Count )];
            parameter.Parameter.value = value.value;
        }
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        // When runtime optimisations are on and the instance ID is positive, the JSON string is
        // not parsed and the serialized list stays as it is.
        if( JSONSerializer.RuntimeOptimisations &&
            GetInstanceID() > 0 )
        {
            return;
        }

        if( !String.IsNullOrEmpty( m_bbParametersString ) )
        {
            m_bbParameters = JSONSerializer.Deserialize<List<BBParameterInit>>( m_bbParametersString );
        }
    }
}
