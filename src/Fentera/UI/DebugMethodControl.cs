/*
 * Draws one debug menu row, a button labelled with the name followed by the description, and runs
 * the stored action either when the button is clicked or when an Activate input arrives.
 */
using UnityEngine;

namespace Fentera.UI
{
    // A debug method (or a dynamic one) of the debug menu: a button that runs it
    public class DebugMethodControl : BaseDebugControl
    {
        private string m_name;
        private string m_description;
        private System.Action m_action;

        public DebugMethodControl(string a_name, string a_description, System.Action a_action)
        {
            m_name = a_name;
            m_description = a_description;
            m_action = a_action;
        }

        protected override void DrawInternal()
        {
            // This must stay paired with EndHorizontal below, even on frames when the button
            // fires, or the layout groups become unbalanced.
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(m_name, GUILayout.Width(200)))
            {
                m_action();
            }
            GUILayout.Space(10.0f);
            GUILayout.Label(m_description);
            GUILayout.EndHorizontal();
        }

        protected override void HandleInputInternal(DebugGUIInputAction a_inputAction)
        {
            // Any other input action is ignored.
            if (a_inputAction == DebugGUIInputAction.Activate)
            {
                m_action();
            }
        }
    }
}
