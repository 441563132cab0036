/*
 * Drives the in-game pause menu. Awake makes each button's select open its own page, dialogue or
 * action, makes cancel on any button resume, and forwards hover changes to the
 * OnPauseMenuItemSelected callback. When the parent Menu starts showing, a playing level is
 * paused, the screen's selectable group takes selection and forfeit is enabled only if CanForfeit
 * holds; hiding undoes these steps. Forfeit and switch user first show a confirmation dialogue
 * whose option 0 closes the menu and then acts on the Game.
 */
using UnityEngine;
using System;

public class PauseScreen : PauseMenuController
{
    [SerializeField]
    UISelectable m_resume;

    [SerializeField]
    UISelectable m_controls;

    [SerializeField]
    UISelectable m_consoleControls;

    [SerializeField]
    UISelectable m_forfeit;

    [SerializeField]
    UISelectable m_settings;

    [SerializeField]
    UISelectable m_exit;

    [SerializeField]
    UISelectable m_leaderboard;

    [SerializeField]
    UISelectable m_switchUser;

    [SerializeField]
    UISelectable m_help;

    [SerializeField]
    UIGrid m_grid;

    [SerializeField]
    UISelectableGroup m_selectableGroup;

    [SerializeField]
    Dialogue m_forfeitErrorDialoguePrefab;

    [SerializeField]
    Dialogue m_forfeitPromptDialoguePrefab;

    [SerializeField]
    Dialogue m_switchUserDialoguePrefab;

    [SerializeField]
    Dialogue m_quitDialoguePrefab;

    /// <summary>
    /// Stored and returned through OnControlItemSelected; this class never invokes it.
    /// </summary>
    Action<UISelectable, bool> m_onControlSelected;
    /// <summary>
    /// Invoked by OnItemSelected on every hover change of a pause button; may be null.
    /// </summary>
    Action<UISelectable, bool> m_onPauseMenuItemSelected;

    Menu Menu
    {
        get { return transform.GetParent<Menu>(); }
    }

    public override UISelectableGroup SelectableGroup
    {
        get { return GetComponent<UISelectableGroup>(); }
    }

    public override System.Action<UISelectable, bool> OnControlItemSelected
    {
        get { return m_onControlSelected; }
        set { m_onControlSelected = value; }
    }

    public override System.Action<UISelectable, bool> OnPauseMenuItemSelected
    {
        get { return m_onPauseMenuItemSelected; }
        set { m_onPauseMenuItemSelected = value; }
    }

    bool CanForfeit
    {
        // All three must hold: profile save data exists, the game is on the map or in a level that
        // is playing or paused, and the inventory is closed. It is read only when the menu starts
        // showing.
        get
        {
            return ProfileManager.Instance.Profile.SaveData != null &&
                   (Game.Instance.ActiveGameState is GameState_Map ||
                            Game.Instance.ActiveGameState is GameState_Level_Play ||
                            Game.Instance.ActiveGameState is GameState_Level_Pause) &&
                            UIInventory.Instance.ActiveState is UIInventoryState_Closed;
        }
    }

    public void Awake()
    {
        // Cancel on every button resumes, so backing out from any item closes the menu.
        m_resume.SelectAction = s => OnResume();
        m_resume.CancelAction = s => OnResume();
        m_resume.OnHoverEvent += OnItemSelected;

        m_controls.SelectAction = s => OnControls();
        m_controls.CancelAction = s => OnResume();
        m_controls.OnHoverEvent += OnItemSelected;

        m_consoleControls.SelectAction = s => OnConsoleControls();
        m_consoleControls.CancelAction = s => OnResume();
        m_consoleControls.OnHoverEvent += OnItemSelected;

        m_forfeit.SelectAction = s => OnForfeit();
        m_forfeit.CancelAction = s => OnResume();
        m_forfeit.OnHoverEvent += OnItemSelected;

        m_settings.SelectAction = s => OnSettings();
        m_settings.CancelAction = s => OnResume();
        m_settings.OnHoverEvent += OnItemSelected;

        m_exit.SelectAction = s => OnExit();
        m_exit.CancelAction = s => OnResume();
        m_exit.OnHoverEvent += OnItemSelected;

        m_leaderboard.SelectAction = s => OnLeaderboard();
        m_leaderboard.CancelAction = s => OnResume();
        m_leaderboard.OnHoverEvent += OnItemSelected;

        m_switchUser.SelectAction = s => OnSwitchUser();
        m_switchUser.CancelAction = s => OnResume();
        m_switchUser.OnHoverEvent += OnItemSelected;

        m_help.SelectAction = s => OnHelp();
        m_help.CancelAction = s => OnResume();
        m_help.OnHoverEvent += OnItemSelected;

        // Needs the parent Menu to exist at Awake; from then on, every show and hide of that menu
        // runs OnTransitionStart.
        Menu.OnTransitionStart += OnTransitionStart;
    }

    public void OnTransitionStart(Menu a_menu, bool a_showing)
    {
        if (a_showing == true)
        {
            // Only a playing level is paused; on the map the game state is left unchanged.
            if (Game.Instance.ActiveGameState is GameState_Level_Play)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Pause>();
            }

            // The group is unlocked before it takes selection, so no lock from an earlier use
            // stays on it.
            UISelection.UnlockGroup(m_selectableGroup);
            UISelection.TrySetGroup(m_selectableGroup, false);
            EnableButton(m_forfeit, CanForfeit);

        }
        else
        {
            // Unlock, clear hover, then release the group, so no pause button stays selected once
            // the menu is gone.
            UISelection.UnlockGroup(m_selectableGroup);
            UISelection.TryClearHover(m_selectableGroup);
            UISelection.TryClearGroup(m_selectableGroup);

            // Play resumes only if the pause state set on show is still active, so a game state
            // change made while the menu was open is kept.
            if (Game.Instance.ActiveGameState is GameState_Level_Pause)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Play>();
            }
        }
    }

    void Forfeit(Dialogue a_dialogue)
    {
        // Option 0 of the forfeit prompt: the dialogue closes and the pause menu is dismissed
        // before Game.Forfeit runs.
        a_dialogue.Close();
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.None);
        Game.Instance.Forfeit();
    }

    void SwitchUser(Dialogue a_dialogue)
    {
        // Same closing order as Forfeit, then Game.ClearScene instead.
        a_dialogue.Close();
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.None);
        Game.Instance.ClearScene();
    }

    void OnResume()
    {
        // Setting the None state is how each dismissing path here closes the pause menu.
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.None);
    }

    void OnControls()
    {
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.Controls_Bindings);
    }

    void OnConsoleControls()
    {
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.Controls_Console);
    }

    void OnForfeit()
    {
        // On the map, forfeit shows the error dialogue instead of the prompt while the map's own
        // selectable group does not hold selection.
        if (Game.Instance.ActiveGameState is GameState_Map &&
            Map.Instance.SelectableGroup.Selection.SelectedGroup != Map.Instance.SelectableGroup)
        {
            Dialogue.Show(m_forfeitErrorDialoguePrefab);
        }
        else
        {
            Dialogue dialogue = Dialogue.Show(m_forfeitPromptDialoguePrefab);
            // Only option 0 is given an action; the voice line plays when the prompt appears.
            dialogue.SetOptionAction(0, () => Forfeit(dialogue));
            Voice.Instance.PostTrigger(Voice.Trigger.Forfeit);
        }
    }

    void OnSettings()
    {
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.Audio);
    }

    void OnSwitchUser()
    {
        Dialogue dialogue = Dialogue.Show(m_switchUserDialoguePrefab);
        dialogue.SetOptionAction(0, () => SwitchUser(dialogue));
    }

    void OnHelp()
    {

    }

    void OnExit()
    {
        // The pause menu is dismissed before Game.Restart runs.
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.None);

        Game.Instance.Restart();
    }

    void OnLeaderboard()
    {
        // Opens the leaderboard page in the overlay through SteamManager without changing the menu
        // state.
        SteamManager.m_instance.ShowURLInOverlay("http://steamcommunity.com/stats/<APP_ID>/leaderboards/<LEADERBOARD_ID>");
    }

    void OnItemSelected(UISelectable a_selectable, bool a_selected)
    {
        if (m_onPauseMenuItemSelected != null)
        {
            m_onPauseMenuItemSelected(a_selectable, a_selected);
        }
    }

    void EnableButton(UISelectable a_button, bool a_tf)
    {
        // The UISelectable and every UIButton on the same GameObject get the same flag, so they
        // stay in step.
        a_button.enabled = a_tf;
        UIButton[] components = a_button.GetComponents<UIButton>();
        foreach(UIButton button in components)
        {
            button.isEnabled = a_tf;
        }
    }
}
