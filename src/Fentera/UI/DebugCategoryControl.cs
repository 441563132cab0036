/*
 * Toolbar row that picks one of several category names by click or by left/right and page input,
 * wrapping at both ends, and passes the new index to OnCategoryChanged.
 */
using System;
using UnityEngine;

namespace Fentera.UI
{
    public class DebugCategoryControl : BaseDebugControl
    {
        private string[] m_categories;

        public DebugCategoryControl(string[] a_categories)
        {
            CurrentCategory = 0;
            m_categories = a_categories;
        }

        /// <summary>
        /// Index into the names array; starts at 0.
        /// </summary>
        public int CurrentCategory { get; private set; }

        /// <summary>
        /// Called with the new index; may be null.
        /// </summary>
        public Action<int> OnCategoryChanged;

        /// <summary>
        /// Replaces the names only; CurrentCategory keeps its value.
        /// </summary>
        public void SetCategories(string[] a_categories)
        {
            m_categories = a_categories;
        }

        protected override void DrawInternal()
        {
            GUILayout.BeginHorizontal();
            // GUILayout.Toolbar returns the clicked index, or the current one when nothing is
            // clicked.
            int newCategory = GUILayout.Toolbar(CurrentCategory, m_categories);

            if (newCategory != CurrentCategory)
            {
                CurrentCategory = newCategory;
                if (OnCategoryChanged != null)
                {
                    OnCategoryChanged(CurrentCategory);
                }
            }

            GUILayout.EndHorizontal();
        }

        protected override void HandleInputInternal(DebugGUIInputAction a_inputAction)
        {
            bool shouldTriggerCategoryChange = false; // This is done so the events are the same (which would implictly signal to the owner).

            // Wraps: with three categories, going left from 0 gives 2.
            if (a_inputAction == DebugGUIInputAction.Left || a_inputAction == DebugGUIInputAction.PreviousPage)
            {
                CurrentCategory--;
                if (CurrentCategory < 0)
                {
                    CurrentCategory = m_categories.Length - 1;
                }
                shouldTriggerCategoryChange = true;
            }

            // Wraps: going right from the last category gives 0.
            if (a_inputAction == DebugGUIInputAction.Right || a_inputAction == DebugGUIInputAction.NextPage)
            {
                CurrentCategory++;
                if (CurrentCategory >=  m_categories.Length)
                {
                    CurrentCategory = 0;
                }
                shouldTriggerCategoryChange = true;
            }

            if (shouldTriggerCategoryChange)
            {
                if (OnCategoryChanged != null)
                {
                    OnCategoryChanged(CurrentCategory);
                }
            }
        }
    }
}
