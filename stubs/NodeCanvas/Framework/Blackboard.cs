// Stand-in for NodeCanvas.Framework's blackboards: IBlackboard, the Blackboard component (named variables that
// tasks read and write, saved to and loaded from BlackboardData, reset to the values it started with) and
// GlobalBlackboard (a blackboard found by its name).
using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Internal;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        string name { get; set; }
        Dictionary<string, Variable> variables { get; set; }
        Variable AddVariable(string varName, Type type);
        Variable GetVariable(string varName, Type ofType = null);
        Variable GetVariable<T>(string varName);
        T GetValue<T>(string varName);
        Variable SetValue(string varName, object value);
    }

    // A blackboard's variable values as saved with the game's data.
    [Serializable]
    public class BlackboardData
    {
        [SerializeField]
        private string m_json;

        [NonSerialized]
        private List<UnityEngine.Object> m_references;

        internal BlackboardData(string a_json, List<UnityEngine.Object> a_references)
        {
            m_json = a_json;
            m_references = a_references;
        }

        internal string Json { get { return m_json; } }

        internal List<UnityEngine.Object> References { get { return m_references ?? new List<UnityEngine.Object>(); } }
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        [SerializeField]
        private Internal.BlackboardSource _blackboard = new Internal.BlackboardSource();

        [NonSerialized]
        private BlackboardData m_defaults;

        public Dictionary<string, Variable> variables
        {
            get { return _blackboard._variables; }
            set { _blackboard._variables = value; }
        }

        public Variable AddVariable(string varName, Type type)
        {
            Variable variable;
            if (variables.TryGetValue(varName, out variable) && type.IsAssignableFrom(variable.varType))
            {
                return variable;
            }
            TakeDefaults();
            variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
            variable.name = varName;
            variables[varName] = variable;
            return variable;
        }

        public Variable GetVariable(string varName, Type ofType = null)
        {
            Variable variable;
            if (varName != null && variables.TryGetValue(varName, out variable)
                && (ofType == null || ofType.IsAssignableFrom(variable.varType)))
            {
                return variable;
            }
            return null;
        }

        public Variable GetVariable<T>(string varName)
        {
            return GetVariable(varName, typeof(T));
        }

        public T GetValue<T>(string varName)
        {
            Variable variable = GetVariable(varName);
            if (variable == null || !(variable.value is T))
            {
                Debug.LogError("Blackboard '" + name + "' has no variable '" + varName + "' of type " + typeof(T).Name);
                return default(T);
            }
            return (T)variable.value;
        }

        // Sets the variable of that name, adding it when the blackboard has none.
        public Variable SetValue(string varName, object value)
        {
            Variable variable = GetVariable(varName);
            if (variable == null || (value != null && !variable.varType.IsInstanceOfType(value)))
            {
                variable = AddVariable(varName, value != null ? value.GetType() : typeof(object));
            }
            variable.value = value;
            return variable;
        }

        public BlackboardData Save()
        {
            var serializer = new fsSerializer();
            var references = new List<UnityEngine.Object>();
            serializer.Context.Set(references);
            var data = fsData.CreateDictionary();
            foreach (var pair in variables)
            {
                fsData value;
                serializer.TrySerialize(typeof(Variable), pair.Value, out value);
                data.AsDictionary[pair.Key] = value;
            }
            return new BlackboardData(fsJson.Print(data), references);
        }

        // Sets the variables that a_data holds (adding those the blackboard lacks); the others are left as they are.
        public void Load(BlackboardData a_data)
        {
            fsData data;
            if (a_data == null || fsJson.Parse(a_data.Json, out data).Failed || !data.IsDictionary) return;
            var serializer = new fsSerializer();
            serializer.Context.Set(a_data.References);
            foreach (var pair in data.AsDictionary)
            {
                object loaded = null;
                if (serializer.TryDeserialize(pair.Value, typeof(Variable), ref loaded).Failed || loaded == null) continue;
                var variable = (Variable)loaded;
                Variable current = GetVariable(pair.Key, variable.varType);
                if (current != null) current.value = variable.value;
                else variables[pair.Key] = variable;
            }
        }

        // Back to the variables and values the blackboard started with.
        public void ResetToDefault()
        {
            fsData data;
            if (m_defaults == null || fsJson.Parse(m_defaults.Json, out data).Failed) return;
            foreach (string key in variables.Keys.ToList())
            {
                if (!data.AsDictionary.ContainsKey(key)) variables.Remove(key);
            }
            Load(m_defaults);
        }

        // The values the blackboard starts with, kept once, before the first change to its set of variables.
        private void TakeDefaults()
        {
            if (m_defaults == null) m_defaults = Save();
        }

        // A copy made by Instantiate shares the variables of its original: on waking it takes its own copy of
        // them, which are also the values it starts with.
        protected void Awake()
        {
            BlackboardData own = Save();
            _blackboard = new Internal.BlackboardSource { _name = _blackboard._name };
            Load(own);
            m_defaults = own;
        }
    }

    public class GlobalBlackboard : Blackboard
    {
        private static readonly List<GlobalBlackboard> s_all = new List<GlobalBlackboard>();

        public static GlobalBlackboard Find(string a_name)
        {
            return s_all.FirstOrDefault(b => b != null && b.name == a_name);
        }

        // A global blackboard is known by its name.
        public string AssetId { get { return name; } }

        // Makes an asset's blackboard one of the scene before it is copied in: here assets and scene objects are
        // the same objects, so there is nothing to change.
        public void ForceSceneBB()
        {
        }

        protected void OnEnable()
        {
            if (!s_all.Contains(this)) s_all.Add(this);
        }

        protected void OnDisable()
        {
            s_all.Remove(this);
        }
    }
}

namespace NodeCanvas.Framework.Internal
{
    // What a blackboard holds: its variables by name.
    [Serializable]
    public class BlackboardSource
    {
        public string _name;
        public Dictionary<string, Variable> _variables = new Dictionary<string, Variable>();
    }
}
