/*
 * Debug row for a float DebugValue: an editable text field beside the name, hotkeys and
 * description, with left and right stepping the value. The text in m_valueString persists between
 * frames so partial input survives, and it is rewritten from the stored value whenever a change is
 * applied, so clamping shows.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fentera.UI
{
    public class DebugFloatValueControl : BaseDebugControl
    {
        private DebugValue m_value;
        private string m_hotkeyString;


        /// <summary>
        /// Edit buffer; it can differ from the value while typing, since "1." parses to 1 and is
        /// left as typed.
        /// </summary>
        private string m_valueString = string.Empty;

        public DebugFloatValueControl(DebugValue a_value)
        {
            m_value = a_value;
            m_valueString = ((float)m_value.Value).ToString();

            if (a_value.HotKeys == null || a_value.HotKeys.Length == 0)
            {
                m_hotkeyString = string.Empty;
            }
            else
            {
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

            float originalValue = (float)m_value.Value;
            m_valueString = GUILayout.TextField(m_valueString, GUILayout.Width(45));
            GUILayout.Label(m_value.Name, GUILayout.Width(150));

            // Inside the class " -." is a range from space to period, so digits are kept along
            // with space and every character up to '.', among them '+', ',' and '-'.
            m_valueString = Regex.Replace(m_valueString, @"[^\d -.]", string.Empty);

            float parsed;
            if (float.TryParse(m_valueString, out parsed))
            {
                // Applied only when the number differs; with a range of 0 to 10, typing 15 stores
                // 10 and the field then reads 10.
                if (originalValue != parsed)
                {
                    m_value.Value = parsed;
                    m_valueString = ((float)m_value.Value).ToString();
                }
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
            if (a_inputAction == DebugGUIInputAction.Left)
            {
                m_value.StepDown();
                // Text is refreshed after stepping so the field matches the clamped value.
                m_valueString = ((float)m_value.Value).ToString();
            }

            if (a_inputAction == DebugGUIInputAction.Right)
            {
                m_value.StepUp();
                m_valueString = ((float)m_value.Value).ToString();
            }
        }
    }
}
