/*
 * Keyboard-driven debug menu. Start collects the categories window and every window that
 * DebugManager registered, then initializes each one. If there is no DebugManager, the component
 * disables itself. Every Update runs the hotkeys, toggles the menu and updates all windows, and
 * while the menu is open it turns arrow, Return and page keys into inputs. Each opening rebuilds
 * the tabs from the windows available at that moment, so m_tabs stays null until the first
 * opening.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.UI
{
    /// <summary>
    /// The debug menu of debug builds: runs DebugManager's hotkeys and, while open, shows its categories (methods to run,
    /// values to set) and its available windows, a tab each, drawn with IMGUI and driven by the keyboard.
    /// </summary>
    public class DebugMenu : MonoBehaviour
    {
        [SerializeField]
        private KeyCode m_toggleKey = KeyCode.BackQuote;

        private List<IDebugWindow> m_windows = new List<IDebugWindow>();
        private List<IDebugWindow> m_shownWindows = new List<IDebugWindow>();
        private DebugCategoryControl m_tabs;
        private bool m_isOpen;

        public bool IsOpen
        {
            get { return m_isOpen; }
            // Setting true, even on a menu that is already open, runs ShowWindows again and builds
            // a new tab control. Closing keeps the old one.
            set
            {
                m_isOpen = value;
                if (m_isOpen)
                    ShowWindows();
            }
        }

        private IDebugWindow CurrentWindow
        {
            // Tab i is shown window i, because ShowWindows builds the names in the same order as
            // m_shownWindows: "Debug" first, then the registered windows in dictionary order.
            get { return m_shownWindows[m_tabs.CurrentCategory]; }
        }

        private void Start()
        {
            DebugManager manager = DebugManager.Instance;
            if (manager == null)
            {
                enabled = false;
                return;
            }

            // The categories window is added first so that it is tab 0, matching the "Debug" name.
            m_windows.Add(new DebugCategoriesWindow());
            foreach (KeyValuePair<DebugWindowAttribute, IDebugWindow> window in manager.DebugWindows)
                m_windows.Add(window.Value);
            // Initialize is called once per window, here, before any OnSelected.
            foreach (IDebugWindow window in m_windows)
                window.Initialize();
        }

        private void Update()
        {
            // Hotkeys are processed every frame, whether the menu is open or closed.
            DebugManager.Instance.ProcessHotkeys();

            if (Input.GetKeyDown(m_toggleKey))
                IsOpen = !IsOpen;

            // The flag is true only for the current window of an open menu. The && skips
            // CurrentWindow while the menu is closed, since m_tabs may still be null then.
            foreach (IDebugWindow window in m_windows)
                window.Update(m_isOpen && window == CurrentWindow);

            if (!m_isOpen)
                return;

            if (Input.GetKeyDown(KeyCode.UpArrow)) HandleInput(DebugGUIInputAction.Up);
            if (Input.GetKeyDown(KeyCode.DownArrow)) HandleInput(DebugGUIInputAction.Down);
            if (Input.GetKeyDown(KeyCode.LeftArrow)) HandleInput(DebugGUIInputAction.Left);
            if (Input.GetKeyDown(KeyCode.RightArrow)) HandleInput(DebugGUIInputAction.Right);
            if (Input.GetKeyDown(KeyCode.Return)) HandleInput(DebugGUIInputAction.Activate);
            if (Input.GetKeyDown(KeyCode.PageUp)) HandleInput(DebugGUIInputAction.PreviousPage);
            if (Input.GetKeyDown(KeyCode.PageDown)) HandleInput(DebugGUIInputAction.NextPage);
        }

        // The pages go from window to window; the rest goes to the window shown
        public void HandleInput(DebugGUIInputAction a_inputAction)
        {
            // Paging moves to another tab, which through OnCategoryChanged calls OnSelected on the
            // new window.
            if (a_inputAction == DebugGUIInputAction.PreviousPage || a_inputAction == DebugGUIInputAction.NextPage)
                m_tabs.HandleInput(a_inputAction);
            else
                CurrentWindow.HandleInput(a_inputAction);
        }

        private void OnGUI()
        {
            if (!m_isOpen)
                return;

            GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height - 20));
            GUILayout.BeginVertical("box");
            m_tabs.Draw(false);
            CurrentWindow.Draw(true);
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // Windows whose debug option is off are left out until the menu opens again
        private void ShowWindows()
        {
            // Availability is checked only here, when the menu opens.
            m_shownWindows = m_windows.FindAll(a_window => a_window.IsAvailable());
            List<string> names = new List<string> { "Debug" };
            foreach (KeyValuePair<DebugWindowAttribute, IDebugWindow> window in DebugManager.Instance.DebugWindows)
            {
                if (m_shownWindows.Contains(window.Value))
                    names.Add(window.Key.Name);
            }

            m_tabs = new DebugCategoryControl(names.ToArray());
            // Changing tabs selects the new window. The call below selects the first one now, so
            // its content is fresh on opening.
            m_tabs.OnCategoryChanged = a_tab => CurrentWindow.OnSelected();
            CurrentWindow.OnSelected();
        }
    }
}
