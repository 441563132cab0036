/*
 * Base for one row in a debug window: Draw wraps the subclass's content in a vertical box,
 * white-backed when selected and clear otherwise, and HandleInput forwards input to the subclass.
 */
using UnityEngine;

namespace Fentera.UI
{
    public abstract class BaseDebugControl
    {
        public void Draw(bool a_isSelected)
        {
            Color originalColor = GUI.backgroundColor;
            if (a_isSelected)
            {
                GUI.backgroundColor = Color.white;
            }
            else
            {
                GUI.backgroundColor = Color.clear;
            }

            GUILayout.BeginVertical("U2D.createRect");
            // Restored before the content draws, so only the box is tinted.
            GUI.backgroundColor = originalColor;
            DrawInternal();
            GUILayout.EndVertical();
        }

        public void HandleInput(DebugGUIInputAction a_inputAction)
        {
            HandleInputInternal(a_inputAction);
        }

        public virtual bool Selectable()
        {
            return true;
        }

        protected abstract void DrawInternal();
        protected abstract void HandleInputInternal(DebugGUIInputAction a_inputAction);
    }
}
