/*
 * Pauses a graph behind an on-screen button. Break creates a new GameObject with this component,
 * and OnGUI draws a large button labelled with the text; clicking it runs the stored callback and
 * destroys the object.
 */
using System;
using UnityEngine;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    public class GraphBreakpointHelper : UnityEngine.MonoBehaviour
    {
		private string m_text;
		private Action m_callback;

	public static GraphBreakpointHelper Break(string a_text, Action a_callback)
        {
            GameObject go = new GameObject();
			go.name = "GraphBreakPointHelper";
			GraphBreakpointHelper gbp = go.AddComponent<GraphBreakpointHelper>();
			gbp.Init(a_text, a_callback);
			return gbp;
        }

		public void Init(string a_text, Action a_callback)
		{
			m_text = a_text;
			m_callback = a_callback;
		}

		
		private void OnGUI()
		{
			// Flexible spaces on both sides, horizontally and vertically, centre the button on the
			// screen.
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();

			if (GUILayout.Button(m_text + "\nBreakpoint", GUILayout.MinWidth(300), GUILayout.MinHeight(170)))
			{
				m_callback();
				Destroy(gameObject);
			}

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();

			GUILayout.EndArea();
		}

    }
}
