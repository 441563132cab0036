// Stand-in for NodeCanvas.Framework's blackboard variables and parameters: Variable / Variable<T> (a named value
// on a blackboard) and BBParameter / BBParameter<T> (a task's field that holds its own value or binds by name
// to a blackboard variable, read and written through the blackboard).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace NodeCanvas.Framework
{
    [Serializable]
    public abstract class Variable
    {
        public string _name;
        public string _propertyPath;
        public bool _nonEditable;

        public event Action<string, object> onValueChanged;

        public string name { get { return _name; } set { _name = value; } }

        public abstract Type varType { get; }

        public object value { get { return objectValue; } set { objectValue = value; } }

        protected abstract object objectValue { get; set; }

        public bool isNull { get { return objectValue == null; } }

        protected void OnValueChanged(object a_value)
        {
            if (onValueChanged != null) onValueChanged(_name, a_value);
        }

        public override string ToString() { return _name; }
    }

    [Serializable]
    public class Variable<T> : Variable
    {
        public T _value;

        public override Type varType { get { return typeof(T); } }

        public new T value
        {
            get { return _value; }
            set
            {
                bool changed = !EqualityComparer<T>.Default.Equals(_value, value);
                _value = value;
                if (changed) OnValueChanged(value);
            }
        }

        protected override object objectValue
        {
            get { return _value; }
            set { this.value = value == null ? default(T) : (T)value; }
        }
    }

    // A field of a task or a component: a value of its own (no name), or a blackboard variable by name.
    // An empty name means "bound to the blackboard, no variable chosen yet".
    [Serializable]
    public abstract class BBParameter
    {
        public string _name;

        [NonSerialized]
        private IBlackboard m_bb;

        [NonSerialized]
        private List<IBlackboard> m_nestedBlackboards;

        public string name { get { return _name; } set { _name = value; } }

        public bool useBlackboard
        {
            get { return _name != null; }
            set { if (!value) _name = null; else if (_name == null) _name = string.Empty; }
        }

        public bool isNone { get { return _name == string.Empty; } }

        public bool isNull { get { return objectValue == null; } }

        protected IBlackboard bb { get { return m_bb; } }

        public abstract Type varType { get; }

        // The type of the variable the parameter is bound to; null when it is bound to none.
        public Type refType
        {
            get
            {
                Variable variable = varRef;
                return variable != null ? variable.varType : null;
            }
        }

        public object value { get { return objectValue; } set { objectValue = value; } }

        protected abstract object objectValue { get; set; }

        // The variable this parameter names: "Board/Variable" on that global blackboard, else on its blackboard
        // or the first nested one that has it.
        protected Variable varRef
        {
            get
            {
                if (string.IsNullOrEmpty(_name)) return null;
                int slash = _name.IndexOf('/');
                if (slash > 0)
                {
                    GlobalBlackboard global = GlobalBlackboard.Find(_name.Substring(0, slash));
                    return global != null ? global.GetVariable(_name.Substring(slash + 1), varType) : null;
                }
                Variable variable = m_bb != null ? m_bb.GetVariable(_name, varType) : null;
                if (variable == null && m_nestedBlackboards != null)
                {
                    foreach (IBlackboard nested in m_nestedBlackboards)
                    {
                        variable = nested != null ? nested.GetVariable(_name, varType) : null;
                        if (variable != null) break;
                    }
                }
                return variable;
            }
        }

        // Binds every BBParameter of a_target (its fields and the lists it holds) to the blackboards.
        public static void SetBBFields(object a_target, IBlackboard a_bb, List<IBlackboard> a_nestedBlackboards = null)
        {
            foreach (BBParameter parameter in BBParameterEnumerator.GetParameters(a_target))
            {
                parameter.m_bb = a_bb;
                parameter.m_nestedBlackboards = a_nestedBlackboards;
            }
        }

        public override string ToString()
        {
            if (isNone) return "<b>NONE</b>";
            if (useBlackboard) return "<b>$" + _name + "</b>";
            return objectValue != null ? objectValue.ToString() : "<b>NULL</b>";
        }
    }

    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        public T _value;

        public BBParameter() { }

        public BBParameter(T a_value) { _value = a_value; }

        public override Type varType { get { return typeof(T); } }

        protected override object objectValue { get { return value; } set { this.value = value == null ? default(T) : (T)value; } }

        // Read from the bound variable when there is one, else the parameter's own value.
        public new T value
        {
            get
            {
                if (!useBlackboard) return _value;
                Variable variable = varRef;
                if (variable == null) return default(T);
                var typed = variable as Variable<T>;
                return typed != null ? typed.value : (T)variable.value;
            }
            set
            {
                if (!useBlackboard)
                {
                    _value = value;
                    return;
                }
                Variable variable = varRef;
                if (variable != null)
                {
                    variable.value = value;
                }
                else if (!isNone && bb != null)
                {
                    bb.SetValue(name, value);
                }
            }
        }

        public static implicit operator BBParameter<T>(T a_value) { return new BBParameter<T>(a_value); }

        public static implicit operator T(BBParameter<T> a_parameter) { return a_parameter.value; }
    }

    // The BBParameters an object holds in its fields, directly or in lists; the fields of each type are looked
    // up once and kept until StaticReset.
    public static class BBParameterEnumerator
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        public static IEnumerable<BBParameter> GetParameters(object a_target)
        {
            if (a_target == null) yield break;
            foreach (FieldInfo field in GetFields(a_target.GetType()))
            {
                object value = field.GetValue(a_target);
                var parameter = value as BBParameter;
                if (parameter != null)
                {
                    yield return parameter;
                    continue;
                }
                var list = value as IList;
                if (list == null) continue;
                foreach (object item in list)
                {
                    parameter = item as BBParameter;
                    if (parameter != null) yield return parameter;
                }
            }
        }

        public static void StaticReset()
        {
            lock (s_fields) s_fields.Clear();
        }

        private static FieldInfo[] GetFields(Type a_type)
        {
            lock (s_fields)
            {
                FieldInfo[] fields;
                if (s_fields.TryGetValue(a_type, out fields)) return fields;
                var found = new List<FieldInfo>();
                for (Type type = a_type; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(BBParameter).IsAssignableFrom(field.FieldType) || typeof(BBParameter).IsAssignableFrom(ElementType(field.FieldType)))
                        {
                            found.Add(field);
                        }
                    }
                }
                fields = found.ToArray();
                s_fields[a_type] = fields;
                return fields;
            }
        }

        private static Type ElementType(Type a_type)
        {
            if (a_type.IsArray) return a_type.GetElementType();
            return typeof(IList).IsAssignableFrom(a_type) && a_type.IsGenericType ? a_type.GetGenericArguments()[0] : typeof(object);
        }
    }
}
