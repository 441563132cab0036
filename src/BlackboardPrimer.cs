/*
 * Holds named bindings, each a typed BBParameter, and Apply copies each binding's value into the
 * blackboard variable of the same name.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlackboardPrimer
{
    [Serializable]
    public class Binding
    {
        public string Name;

        public BBParameter BBParameter;

        public Binding() { }

        public Binding( string a_name, Type a_varType )
        {
            Name = a_name;
            // The parameter is built through reflection as BBParameter<T> for the given variable
            // type, so its value type matches the variable it fills.
            BBParameter = (BBParameter) Activator.CreateInstance( ReflectionTools.RTMakeGenericType( typeof( BBParameter<> ), a_varType ) );
        }
    }

    public static readonly char PublicPrefix = '@';

    [SerializeField]
    [IncludeParseVariables]
    [HideInInspector]
    public List<Binding> m_bindings = new List<Binding>();

    public void Apply( IBlackboard a_bb )
    {
        for( int i = 0; i < m_bindings.Count; ++i )
        {
            Binding binding = m_bindings[i];
            // The variable is used without a null check, so every binding name must exist on the
            // blackboard passed in.
            NodeCanvas.Framework.Variable var = a_bb.GetVariable( binding.Name );
            var.value = binding.BBParameter.value;
        }
    }
}
