/*
 * Lays out a debug window as toolbar controls above a scrolling list of controls and moves one
 * selection through both with directional input. Both lists share one index with toolbar entries
 * first, so with 2 toolbar controls index 3 means Controls[1]. Draw measures row heights and the
 * scroll view height on repaint events, and uses them to centre a newly selected row. HandleInput
 * skips controls whose Selectable returns false and returns false when there are no controls or
 * the selection cannot move further up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.UI
{
    using Event = UnityEngine.Event;
    public abstract class BaseDebugWindow : IDebugWindow
    {
        private List<BaseDebugControl> m_controls = new List<BaseDebugControl>();
        private List<BaseDebugControl> m_toolbarControls = new List<BaseDebugControl>();
        private Vector2 m_scrollPosition = Vector2.zero;

        /// <summary>
        /// Index across toolbar then list controls, not into either list alone.
        /// </summary>
        private int m_currentlySelectedControlIndex = 0;

        private float m_scrollViewHeight = 0.0f;
        /// <summary>
        /// Raised by every write to CurrentlySelectedControlIndex; Draw clears it after scrolling
        /// to the selection.
        /// </summary>
        private bool m_selectedControlChanged = false;


        protected BaseDebugWindow()
        {

        }

        protected List<BaseDebugControl> Controls
        {
            get { return m_controls; }
            set { m_controls = value; }
        }

        protected List<BaseDebugControl> ToolbarControls
        {
            get { return m_toolbarControls; }
            set { m_toolbarControls = value; }
        }

        protected int CurrentlySelectedControlIndex
        {
            get { return m_currentlySelectedControlIndex; }
            set
            {
                m_currentlySelectedControlIndex = value;
                // Clamping also writes through here, so the flag is raised on each Draw and
                // HandleInput as well.
                m_selectedControlChanged = true;
            }
        }

        private int TotalControlCount
        {
            get
            {
                int total = 0;
                total += m_toolbarControls == null ? 0 : m_toolbarControls.Count;
                total += m_controls == null ? 0 : m_controls.Count;
                return total;
            }
        }

        /// <summary>
        /// Maps the shared index to a control; null when it is past both lists.
        /// </summary>
        protected BaseDebugControl CurrentlySelectedControl
        {
            get
            {
                if (ToolbarControls.Count > 0 && m_currentlySelectedControlIndex < ToolbarControls.Count)
                {
                    return ToolbarControls[m_currentlySelectedControlIndex];
                }
                else if (Controls.Count > 0 && m_currentlySelectedControlIndex - ToolbarControls.Count < Controls.Count)
                {
                    return Controls[m_currentlySelectedControlIndex - ToolbarControls.Count];
                }

                return null;
            }
        }

        public void Draw(bool a_isSelected)
        {
            ClampCurrentlySelectedControl();

            if (m_toolbarControls != null)
            {
                for (int i = 0; i < m_toolbarControls.Count; ++i)
                {
                    m_toolbarControls[i].Draw(CurrentlySelectedControlIndex == i ? a_isSelected : false);
                }
            }


            float curHeight = 0.0f;
            if (m_controls != null)
            {
                m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
                for (int i = 0; i < m_controls.Count; ++i)
                {
                    m_controls[i].Draw(CurrentlySelectedControlIndex == i + ToolbarControls.Count ? a_isSelected : false);

                    // Layout rects are only real during repaint, so heights are summed and the
                    // scroll target set only then.
                    if (Event.current.type == EventType.Repaint)
                    {
                        curHeight += GUILayoutUtility.GetLastRect().height;

                        if (CurrentlySelectedControlIndex == i + ToolbarControls.Count)
                        {
                            if (a_isSelected && m_selectedControlChanged)
                            {
                                // curHeight is the bottom of the selected row; subtracting half
                                // the view and half the row centres it. With rows 20 high, the
                                // third row selected and a 100-high view: 60 - 50 - 10 = 0.
                                m_scrollPosition.y = curHeight - (m_scrollViewHeight * 0.5f) - (GUILayoutUtility.GetLastRect().height * 0.5f);
                                m_selectedControlChanged = false;
                            }
                        }
                    }
                }
                GUILayout.EndScrollView();

                if (Event.current.type == EventType.Repaint)
                {
                    // Measured after the scroll view closes and used on the next repaint.
                    m_scrollViewHeight = GUILayoutUtility.GetLastRect().height;
                }
            }
        }

        public bool HandleInput(DebugGUIInputAction a_inputAction)
        {
            if (TotalControlCount == 0)
            {
                return false;
            }

            ClampCurrentlySelectedControl();


            // A selectable control gets the input first; the same input can then still move the
            // selection.
            if (CurrentlySelectedControl.Selectable())
            {
                CurrentlySelectedControl.HandleInput(a_inputAction);
            }
            else
            {
                // Walks up to the nearest selectable control and drops the input; the index >= 0
                // test runs first, so index -1 is never looked up.
                while (CurrentlySelectedControlIndex >= 0 && !CurrentlySelectedControl.Selectable())
                {
                    --CurrentlySelectedControlIndex;
                }
                if (CurrentlySelectedControlIndex < 0)
                {
                    CurrentlySelectedControlIndex = 0;
                    return false;
                }

                a_inputAction = DebugGUIInputAction.None;
            }

            if (a_inputAction == DebugGUIInputAction.Up)
            {
                // Skips unselectable controls going up; leaving the top resets the index to 0 and
                // returns false.
                --CurrentlySelectedControlIndex;
                while (CurrentlySelectedControlIndex >= 0 && !CurrentlySelectedControl.Selectable())
                {
                    --CurrentlySelectedControlIndex;
                }
                if (CurrentlySelectedControlIndex < 0)
                {
                    CurrentlySelectedControlIndex = 0;
                    return false;
                }

                a_inputAction = DebugGUIInputAction.None;
            }
            if (a_inputAction == DebugGUIInputAction.Down)
            {
                ++CurrentlySelectedControlIndex;
                while (CurrentlySelectedControlIndex <= TotalControlCount - 1 && !CurrentlySelectedControl.Selectable())
                {
                    ++CurrentlySelectedControlIndex;
                }
                // Past the end the index stops on the last control even if it is not selectable;
                // the next call then walks back up.
                if (CurrentlySelectedControlIndex > TotalControlCount - 1)
                {
                    CurrentlySelectedControlIndex = TotalControlCount - 1;
                }

                a_inputAction = DebugGUIInputAction.None;
            }


            return true;
        }

        private void ClampCurrentlySelectedControl()
        {
            CurrentlySelectedControlIndex = Mathf.Clamp(m_currentlySelectedControlIndex, 0, TotalControlCount - 1);
        }

        /// <summary>
        /// Selection restarts at the first control whenever the window is selected.
        /// </summary>
        public virtual void OnSelected()
        {
            CurrentlySelectedControlIndex = 0;
        }


        public abstract void Initialize();
        public abstract bool IsAvailable();
        public abstract void Update(bool a_isSelected);
    }
}
