/*
 * Settings screen that holds the binding grids. Start initialises the grids in order, linking each
 * one below the previous grid's selectable group, then refreshes the controller screen. Showing
 * the screen pauses play, unlocks and selects its group and refreshes the grids; hiding it resumes
 * play if still paused. OnBack returns to the pause state only when no row in any grid is invalid,
 * and otherwise shows the invalid-bindings dialogue.
 */
using InControl;
using UnityEngine;

public class ControlsScreen : SettingsScreen
{
    [SerializeField]
    private ControlsBindingsGrid[] m_bindingsGrids;

    [SerializeField]
    private PauseMenuButton m_defaultsItem;

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private ControllerScreen m_controllerScreen;

    [SerializeField]
    private Dialogue m_invalidDialoguePrefab;

    protected override void Awake()
    {
        base.Awake();

        m_defaultsItem.OverrideOnClick = (PauseMenuButton s) =>
        {
            OnDefaults();
        };
    }

    private void Start()
    {
        for (int i = 0; i < m_bindingsGrids.Length; i++)
        {
            // Grid 0 gets null, so only later grids link upward; with three grids, grid 1 sits
            // under grid 0 and grid 2 under grid 1.
            m_bindingsGrids[i].Init(i > 0 ? m_bindingsGrids[i - 1].SelectableGroup : null);
        }

        m_controllerScreen.Refresh();
    }

    public override void OnTransitionStart(Menu a_menu, bool a_showing)
    {
        base.OnTransitionStart(a_menu, a_showing);

        if (a_showing)
        {
            // Only play is switched to pause, so opening from another state leaves that state
            // alone.
            if (Game.Instance.ActiveGameState is GameState_Level_Play)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Pause>();
            }

            UISelection.UnlockGroup(SelectableGroup);
            UISelection.TrySetGroup(SelectableGroup, false);
            RefreshGrids();
        }
        else
        {
            if (Game.Instance.ActiveGameState is GameState_Level_Pause)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Play>();
            }
        }
    }

    public void OnBack()
    {
        bool noInvalid = true;

        for (int i = 0; i < m_bindingsGrids.Length; i++)
        {
            ControlsBindingsGrid grid = m_bindingsGrids[i];

            for (int j = 0; j < grid.BindElements.Count; j++)
            {
                ControlBindElement element = grid.BindElements[j];
                if (element.Invalid)
                {
                    noInvalid = false;
                    // The break leaves only the inner loop; the outer loop keeps going, but the
                    // result is already false.
                    break;
                }
            }
        }

        MenuManager menuManager = MenuManager.Instance;

        if (noInvalid)
        {
            menuManager.PauseMenuManager.SetState(PauseMenuManager.State.StateName.Pause);
        }
        else
        {
            Dialogue.Show(m_invalidDialoguePrefab);
        }
    }

    /// <summary>
    /// The defaults button only redraws the grids from the current bindings.
    /// </summary>
    private void OnDefaults()
    {
        RefreshGrids();
    }

    private void RefreshGrids()
    {
        for (int i = 0; i < m_bindingsGrids.Length; i++)
        {
            m_bindingsGrids[i].Refresh();
        }
    }
}
