/*
 * Wraps one reflected field or property, static when no instance is given, so debug UI can read,
 * step, toggle and persist it. Each write through Value is clamped by ConstrainValue, applied to
 * the member and stored in PlayerPrefs under TypeName.MemberName, and the constructors load any
 * stored value at once. Only bool, int and float are saved, loaded or stepped; members marked with
 * DebugDontSaveOrLoadAttribute skip PlayerPrefs entirely.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Fentera
{
    public class DebugValue
    {
        /// <summary>
        /// Built on first use by SaveKey and cached afterwards.
        /// </summary>
        private string m_saveKey;
        /// <summary>
        /// False when the member carries DebugDontSaveOrLoadAttribute; the constructors set it
        /// before calling LoadValue, which reads it.
        /// </summary>
        private bool m_savesAndLoads;

        private readonly FieldInfo m_field;
        private readonly PropertyInfo m_property;
        private readonly object m_instance;

        public DebugValue(string a_name, string a_description, KeyCode[] a_hotkeys, FieldInfo a_field, object a_instance = null)
        {
            Name = a_name;
            Description = a_description;
            HotKeys = a_hotkeys;
            m_field = a_field;
            m_property = null;
            m_instance = a_instance;
            m_savesAndLoads = null == GetAttribute<DebugDontSaveOrLoadAttribute>();

            // Any stored value is applied through Value, which saves it straight back under the
            // same key.
            LoadValue();
        }

        public DebugValue(string a_name, string a_description, KeyCode[] a_hotkeys, PropertyInfo a_property, object a_instance = null)
        {
            Name = a_name;
            Description = a_description;
            HotKeys = a_hotkeys;
            m_property = a_property;
            m_field = null;
            m_instance = a_instance;
            m_savesAndLoads = null == GetAttribute<DebugDontSaveOrLoadAttribute>();

            LoadValue();
        }

        public string Name
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public KeyCode[] HotKeys
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when neither a field nor a property is wrapped.
        /// </summary>
        public Type Type
        {
            get
            {
                if (null != m_field)
                {
                    return m_field.FieldType;
                }
                if (null != m_property)
                {
                    return m_property.PropertyType;
                }

                return null;
            }
        }

        public object Value
        {
            get
            {
                if (null != m_field)
                {
                    return m_field.GetValue(m_instance);
                }
                if (null != m_property)
                {
                    var result = m_property.GetGetMethod().Invoke(m_instance, null);
                    return result;
                }

                return null;
            }

            set
            {
                // Clamping comes before the write, so through this setter the member never
                // receives a value outside its DebugRangeAttribute range.
                value = ConstrainValue(value);

                if (null != m_field)
                {
                    m_field.SetValue(m_instance, value);
                }

                if (null != m_property)
                {
                    m_property.GetSetMethod().Invoke(m_instance, new object[] { value });
                }

                // Every assignment persists, including the one made while loading.
                SaveValue();
            }
        }

        /// <summary>
        /// A field Speed declared on Player gives "Player.Speed"; empty when no member is wrapped.
        /// </summary>
        public string SaveKey
        {
            get
            {
                if (null == m_saveKey)
                {
                    if (null != m_field)
                    {
                        m_saveKey = string.Concat(m_field.DeclaringType.Name, '.', m_field.Name);
                    }
                    else if (null != m_property)
                    {
                        m_saveKey = string.Concat(m_property.DeclaringType.Name, '.', m_property.Name);
                    }
                    else
                    {
                        m_saveKey = string.Empty;
                    }
                }

                return m_saveKey;
            }
        }

        public bool Incrementable
        {
            get { return Type == typeof(int) || Type == typeof(float); }
        }

        /// <summary>
        /// Adds the range attribute's Step, or 1 without one, and the Value setter clamps the sum.
        /// For ints Step is cast to int, so a Step of 2.7 adds 2.
        /// </summary>
        public void StepUp()
        {
            if (Type == typeof(int))
            {
                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    Value = (int)Value + (int)rangeValue.Step;
                }
                else
                {
                    Value = (int)Value + 1;
                }
            }

            if (Type == typeof(float))
            {
                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    Value = (float)Value + (float)rangeValue.Step;
                }
                else
                {
                    Value = (float)Value + 1.0f;
                }
            }
        }

        /// <summary>
        /// Mirror of StepUp: subtracts Step, or 1, and clamps through Value.
        /// </summary>
        public void StepDown()
        {
            if (Type == typeof(int))
            {
                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    Value = (int)Value - (int)rangeValue.Step;
                }
                else
                {
                    Value = (int)Value - 1;
                }
            }

            if (Type == typeof(float))
            {
                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    Value = (float)Value - (float)rangeValue.Step;
                }
                else
                {
                    Value = (float)Value - 1.0f;
                }
            }
        }

        /// <summary>
        /// Only bool values flip; other types are left untouched.
        /// </summary>
        public void Invert()
        {
            if (Type == typeof(bool))
            {
                Value = !((bool)Value);
            }
        }

        /// <summary>
        /// Clamps values and so forth.
        /// </summary>
        /// <param name="a_value">Input value</param>
        /// <returns>Constrained value</returns>
        private object ConstrainValue(object a_value)
        {
            if (Type == typeof(int))
            {
                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    // Ints are clamped by way of float: with Min 0 and Max 10, 14 becomes 10.
                    a_value = (int)Mathf.Clamp((float)(int)a_value, rangeValue.Min, rangeValue.Max);
                }
            }

            if (Type == typeof(float))
            {
                // Floats within Mathf.Approximately of zero are snapped to exactly 0 before
                // clamping, so rounding left over from repeated stepping shows as 0.
                if (Mathf.Approximately((float)a_value, 0.0f))
                {
                    a_value = 0.0f;
                }

                DebugRangeAttribute rangeValue = GetAttribute<DebugRangeAttribute>();
                if (rangeValue != null)
                {
                    a_value = (float)Mathf.Clamp((float)a_value, rangeValue.Min, rangeValue.Max);
                }
            }

            return a_value;
        }

        /// <summary>
        /// Returns early when persistence is off for this member or no key exists yet, leaving the
        /// member's current value. Bools are stored as 1 or 0; unsupported types only log an error.
        /// </summary>
        private void LoadValue()
        {
            if (!m_savesAndLoads)
            {
                return;
            }

            if (!PlayerPrefs.HasKey(SaveKey))
            {
                return;
            }

            if (Type == typeof(bool))
            {
                Value = PlayerPrefs.GetInt(SaveKey, 0) == 1;
            }
            else if (Type == typeof(int))
            {
                Value = ConstrainValue(PlayerPrefs.GetInt(SaveKey, 0));
            }
            else if (Type == typeof(float))
            {
                Value = ConstrainValue(PlayerPrefs.GetFloat(SaveKey, 0.0f));
            }
            else
            {
                Debug.LogError("Failed to load value. Incorrect type;");
            }
        }

        private void SaveValue()
        {
            if (!m_savesAndLoads)
            {
                return;
            }

            if (Type == typeof(bool))
            {
                PlayerPrefs.SetInt(SaveKey, (bool)Value ? 1 : 0);
            }
            else if (Type == typeof(int))
            {
                PlayerPrefs.SetInt(SaveKey, (int)Value);
            }
            else if (Type == typeof(float))
            {
                PlayerPrefs.SetFloat(SaveKey, (float)Value);
            }
            else
            {
                Debug.LogError("Failed to save value. Incorrect type;");
            }
        }

        /// <summary>
        /// Looks the attribute up through DebugManager on whichever member is wrapped; null when
        /// none is.
        /// </summary>
        public T GetAttribute<T>() where T : Attribute
        {
            if (m_field != null)
            {
                return DebugManager.GetAttribute<T>(m_field);
            }
            else if (m_property != null)
            {
                return DebugManager.GetAttribute<T>(m_property);
            }

            return null;
        }
    }
}
