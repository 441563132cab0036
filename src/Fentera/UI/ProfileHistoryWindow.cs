/*
 * A debug window for browsing and loading saved profile history, available only while history is
 * enabled. OnSelected reads the history folders into a data list and a matching array of labels.
 * Draw renders buttons to refresh or clear, a one-column selection grid of folders and, for the
 * chosen folder, columns of file buttons that load a save when clicked. The previous selection
 * index is cached, so files are re-read only when the selection changes or after a refresh or
 * clear resets it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentera.UI
{
    [DebugWindow("Profile History")]
	public class ProfileHistoryWindow : IDebugWindow
    {
        /// <summary>
        /// These are the folder records from DebugProfileHistory, and m_challengeDisplayStrings
        /// holds their display names at the same indices. The grid's index is used directly to look
        /// up the folder.
        /// </summary>
        private List<DebugProfileHistory.DirectoryData> m_challengeStrings;
        private string[] m_challengeDisplayStrings;

        /// <summary>
        /// Holds one list of files per stream for the selected folder. The streams are drawn from
        /// the last index down to 0.
        /// </summary>
        private List<List<DebugProfileHistory.FileData>> m_historyContents;

        private bool m_deleteConfirm;

        /// <summary>
        /// -1 means nothing is selected, or for the previous index, that the files must be
        /// reloaded.
        /// </summary>
        private int m_prevChallengeToolbarInt = -1;
        private int m_challengeToolbarInt = -1;

        private Vector2 m_toolbarScrollPosition     = Vector2.zero;
        private Vector2 m_scrollPosition    = Vector2.zero;

        // ===========================================================================================
        public ProfileHistoryWindow()
        {
        }

        // ===========================================================================================
        public void Draw(bool a_isSelected)
        {
            // Nothing is drawn until OnSelected has run once to fill the folder list.
            if (m_challengeStrings == null)
            {
                return;
            }

            GUILayout.BeginHorizontal();
            {
                GUILayout.BeginVertical("box", GUILayout.Width(200));
                GUI.color = Color.grey;
                {
                    if (GUILayout.Button("Refresh"))
                    {
                        OnSelected();
                        // Resetting the previous index forces the selected folder's files to be
                        // re-read further down in this same Draw call.
                        m_prevChallengeToolbarInt = -1;
                    }
                    // Clear only arms a confirmation: the label switches to Cancel, and a red
                    // delete button appears until it is pressed or cancelled.
                    if (GUILayout.Button((!m_deleteConfirm) ? "Clear" : "Cancel "))
                    {
                        m_deleteConfirm = !m_deleteConfirm;
                    }
                    if (m_deleteConfirm)
                    {
                        GUI.color = Color.red;
                        if (GUILayout.Button("Yes, Delete!"))
                        {
                            // After deleting, OnSelected rebuilds the folder list and may drop a
                            // selection that no longer fits. The reset previous index then forces
                            // a reload.
                            DebugProfileHistory.Clear();
                            OnSelected();
                            m_prevChallengeToolbarInt = -1;
                            m_deleteConfirm = false;
                        }
                        GUI.color = Color.white;
                    }
                    GUI.color = Color.white;
                    GUILayout.Space(10);

                    m_toolbarScrollPosition = GUILayout.BeginScrollView(m_toolbarScrollPosition);
                    m_challengeToolbarInt = GUILayout.SelectionGrid(m_challengeToolbarInt, m_challengeDisplayStrings, 1, GUILayout.Width(180));
                    GUILayout.EndScrollView();
                }
                GUILayout.EndVertical();

                // Files load only when a real selection changes. For example, picking folder 2
                // after folder 0 loads once, and later frames with folder 2 still selected skip
                // the read.
                if (m_prevChallengeToolbarInt != m_challengeToolbarInt &&
                    m_challengeToolbarInt != -1)
                {
                    m_historyContents = DebugProfileHistory.GetHistoryFiles(m_challengeStrings[m_challengeToolbarInt].DirectoryName);
                    m_prevChallengeToolbarInt = m_challengeToolbarInt;
                }

                if (m_historyContents != null)
                {
                    m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
                    {
                        GUILayout.BeginHorizontal("box");
                        {
                            DrawHistoryContents();
                        }
                        GUILayout.EndHorizontal();
                    }
                    GUILayout.EndScrollView();
                }
            }
            GUILayout.EndHorizontal();
        }


        // ===========================================================================================
        private void DrawHistoryContents()
        {
            for (int i = m_historyContents.Count - 1; i >= 0; --i)
            {
                List<DebugProfileHistory.FileData> historySet = m_historyContents[i];

                GUILayout.BeginVertical("box", GUILayout.Width(200));

                GUILayout.Label("Stream " + i);
                GUILayout.Space(10);
                foreach(DebugProfileHistory.FileData history in historySet)
                {
                    GUI.color   = Color.white;
                    // The file whose full name matches the last save name is tinted green.
                    if (history.FullFileName == DebugProfileHistory.m_lastSaveName)
                    {
                        GUI.color   = Color.green;
                    }

                    if (GUILayout.Button(history.DisplayName, GUILayout.Width(200)))
                    {
                        DebugProfileHistory.LoadFile(history);
                    }
                    GUI.color   = Color.white;
                }

                GUILayout.EndVertical();
            }
        }

        // ===========================================================================================
        public bool HandleInput(DebugGUIInputAction a_inputAction)
        {
            return true;
        }

        // ===========================================================================================
        public void Initialize()
        {
        }

        // ===========================================================================================
        public bool IsAvailable()
        {
            // Availability follows the history toggle in DebugMenu_Profiles.
            return DebugMenu_Profiles.EnableHistory;
        }

        // ===========================================================================================
        public void OnSelected()
        {  
            m_challengeStrings = DebugProfileHistory.GetHistoryFolders();
            m_challengeDisplayStrings = new string[m_challengeStrings.Count];
            for (int i = 0; i < m_challengeStrings.Count; ++i)
            {
                m_challengeDisplayStrings[i] = m_challengeStrings[i].DisplayName;
            }
            // A selection past the new folder count is cleared to -1, so it cannot index beyond
            // the refreshed arrays.
            if (m_challengeToolbarInt >= m_challengeStrings.Count)
            {
                m_challengeToolbarInt = -1;
            }
        }

        // ===========================================================================================
        public void Update(bool a_isSelected)
        {
        }
    }
}
