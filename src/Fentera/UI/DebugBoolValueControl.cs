/*
 * Debug row for a bool DebugValue: a toggle labelled with its name, then its hotkeys and
 * description in grey.
 */
using UnityEngine;

namespace Fentera.UI
{
    public class DebugBoolValueControl : BaseDebugControl
    {
        private DebugValue m_value;
        private string m_hotkeyString;

        public DebugBoolValueControl(DebugValue a_value)
        {
            m_value = a_value;

            if (a_value.HotKeys == null || a_value.HotKeys.Length == 0)
            {
                m_hotkeyString = string.Empty;
            }
            else
            {
                // Keys are joined with '+', so LeftShift and F1 give "LeftShift+F1".
                for (int i = 0; i < a_value.HotKeys.Length; ++i)
                {
                    m_hotkeyString += a_value.HotKeys[i].ToString();
                    if (i < a_value.HotKeys.Length - 1)
                    {
                        m_hotkeyString += "+";
                    }
                }
            }
        }


        protected override void DrawInternal()
        {
            GUILayout.BeginHorizontal();

            bool originalValue = (bool)m_value.Value;
            bool newValue = GUILayout.Toggle(originalValue, m_value.Name, GUILayout.Width(200));
            // Writes only on change, so the setter's PlayerPrefs save runs once per click rather
            // than every frame.
            if (originalValue != newValue)
            {
                m_value.Value = newValue;
            }

            GUILayout.Space(10.0f);

            Color original = GUI.color;

            GUI.color = new Color(0.75f, 0.75f, 0.75f);
            GUILayout.Label(m_hotkeyString, GUILayout.Width(150));
            GUI.color = new Color(0.75f, 0.75f, 0.75f);
            GUILayout.Label(m_value.Description);

            GUI.color = original;

            GUILayout.EndHorizontal();
        }

        protected override void HandleInputInternal(DebugGUIInputAction a_inputAction)
        {
            // Activate, Left and Right all flip the value; Up and Down stay with the window's
            // navigation.
            if (a_inputAction == DebugGUIInputAction.Activate || a_inputAction == DebugGUIInputAction.Left || a_inputAction == DebugGUIInputAction.Right)
            {
                m_value.Value = !((bool)m_value.Value);
            }
        }
    }
}
