/*
 * Controls the pause menu: its main buttons, content panels such as credits, and a stack of sub
 * menus such as settings. Awake wires the button and transition callbacks. OnEnable sets which
 * buttons are enabled and can jump straight into settings. Sub menus are pushed onto a stack and
 * only the top one is visible; popping the last one restores the default grid, the controls splash
 * and the selection group. When the menu's hide transition completes, the sub menus are cleared
 * and either a one-shot action runs, such as a forfeit, or paused play resumes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Fentera.Platform;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour
{
    [SerializeField]
    private Menu m_menu;

    [SerializeField]
    private UILabel m_pauseSubLabel;

    [SerializeField]
    private UISelectable m_resumeSelectable;

    [SerializeField]
    private UISelectable m_optionsSelectable;

    [SerializeField]
    private UISelectable m_forfeitSelectable;

    [SerializeField]
    private UISelectable m_creditsSelectable;

    [SerializeField]
    private UISelectable m_quitToTitleSelectable;

    [SerializeField]
    private StringLink m_quitToTitleXBox;

    [SerializeField]
    private UILabel m_quitToTitleLabel;

    [SerializeField]
    private UISelectable m_quitSelectable;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    [SerializeField]
    private Dialogue m_forfeitErrorDialoguePrefab;
    [SerializeField]
    private Dialogue m_forfeitPromptDialoguePrefab;
    [SerializeField]
    private Dialogue m_quitDialoguePrefab;
    
    #region Sub menu references

    [SerializeField]
    private Transform m_controlsSplash;

    [SerializeField] private UIGrid m_defaultSettingsGrid;
    [SerializeField]
    private UIScrollView m_scrollView;

    [SerializeField]
    private PauseSubMenu m_settingsSubMenu;

    [SerializeField]
    private PauseMenuContents m_creditsMenuContents;
    [SerializeField]
    private StringLink m_creditsSubHeading;
    #endregion

    /// <summary>
    /// When set, OnEnable opens settings directly and Back from settings closes the whole menu; it
    /// is cleared when the menu transitions out.
    /// </summary>
    private bool m_skipToSettings;

    public Menu Menu
    {
        get { return m_menu; }
    }

    public bool SkipToSettings
    {
        get
        {
            return m_skipToSettings;
        }
        set
        {
            m_skipToSettings = value;
        }
    }

    /// <summary>
    /// Outside a boss battle, a loaded profile with null SaveData blocks forfeit; inside one,
    /// BlockForfeit above 0 blocks it. The game must also be on the map or in a level, with the
    /// inventory closed, and the campaign challenge gate below must pass.
    /// </summary>
    private bool CanForfeit
    {
        get
        {
            bool isBossBattle = BossBattleManager.Instance != null;
            if (!isBossBattle)
            {
                if(ProfileManager.Instance != null)
                {
                    if(ProfileManager.Instance.Profile != null)
                    {
                        if(ProfileManager.Instance.Profile.SaveData == null)
                        {
                            return false;
                        }
                    }
                }
            }

            if (isBossBattle &&
                BossBattleManager.Instance.BlockForfeit > 0)
            {
                return false;
            }

            GameState activeGameState = Game.Instance.ActiveGameState;
            bool gameStateValid = activeGameState is GameState_Map ||
                activeGameState is GameState_Level_Play ||
                activeGameState is GameState_Level_Pause;
            if (!gameStateValid)
            {
                return false;
            }

            // True when the inventory is closed, which forfeit requires.
            bool isInventoryOpenGameState = UIInventory.Instance.ActiveState is UIInventoryState_Closed;
            if(!isInventoryOpenGameState)
            {
                return false;
            }

            // This challenge check runs only when the profile and challenge managers exist; it
            // blocks forfeit when there is no challenge data, or when the first campaign
            // challenge's entry exists and has never been completed.
            if(ProfileManager.Instance != null &&
                ChallengeManager.Instance != null &&
                ProfileManager.Instance.Profile != null)
            {
                bool challengesEmpty = ProfileManager.Instance.Profile.ChallengeData.Count == 0;
                if(!challengesEmpty)
                {
                    ChallengeCard firstChallengeCard = ChallengeManager.Instance.FirstCampaignChallengeCard;
                    Fentera.Data.ChallengeData firstCampaignChallengeCard = ProfileManager.Instance.Profile.ChallengeData.FirstOrDefault(c => c.Id == firstChallengeCard.CardData.Id);

                    if(firstCampaignChallengeCard != null)
                    {
                        // TimesCompleted 0 blocks forfeit and 1 or more allows it; if no matching
                        // entry is found, challengesEmpty stays false and forfeit is allowed.
                        challengesEmpty = firstCampaignChallengeCard.TimesCompleted == 0;
                    }
                }
                    
                if(challengesEmpty)
                {
                    return false;
                }
            }

            return true;
        }
    }

    private void Awake()
    {
        m_menu.OnTransitionStart += OnTransitionStart;
        m_menu.OnTransitionsComplete += OnTransitionComplete;
        
        m_resumeSelectable.SelectAction = OnResume;
        m_optionsSelectable.SelectAction = OnSettings;
        m_forfeitSelectable.SelectAction = OnForfeit;
        m_creditsSelectable.SelectAction = OnCredits;
        m_quitToTitleSelectable.SelectAction = OnQuitToTitle;
        m_quitSelectable.SelectAction = OnQuit;
        // Cancel input on the button group acts like Resume and closes the menu.
        m_selectableGroup.CancelAction = CloseMenu;

        m_resumeSelectable.OnHoverEvent += OnGenericHover;
        m_optionsSelectable.OnHoverEvent += OnGenericHover;
        m_forfeitSelectable.OnHoverEvent += OnGenericHover;
        m_quitSelectable.OnHoverEvent += OnGenericHover;
        m_quitToTitleSelectable.OnHoverEvent += OnGenericHover;
        // Hovering Credits shows the credits panel; hovering any other button clears the panel.
        m_creditsSelectable.OnHoverEvent += OnCreditsHover;

        //Clear Title and QuitToTitle for now:

        m_pauseSubLabel.gameObject.SetActive(false);
        m_quitSelectable.gameObject.SetActive(true);
        m_quitToTitleSelectable.gameObject.SetActive(false);
        m_creditsMenuContents.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Forfeit availability is re-checked each time the menu is enabled, since game state may
        // have changed while it was hidden.
        EnableButton(CanForfeit, m_forfeitSelectable);
        
        bool forceDisableQuitToTitle = false;
        // The flag is false, so the quit-to-title button is disabled on every enable.
        EnableButton(forceDisableQuitToTitle, m_quitToTitleSelectable);
        
        RefreshControlsSplash(true);

        if(SkipToSettings)
        {
            // OnSettings ignores its argument, so null is fine here.
            OnSettings(null);
        }
    }

    private void CloseMenu(UISelectable a_selection)
    {
        SetMenuContents(null);
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.StateType.Closed);
    }

    /// <summary>
    /// When true, the controls splash shows only in level play or level pause; when false, it is
    /// always hidden.
    /// </summary>
    void RefreshControlsSplash(bool m_visible)
    {
        if (m_visible)
        {
            GameState gameState = Game.Instance.ActiveGameState;
            m_controlsSplash.gameObject.SetActive(gameState is GameState_Level_Play || gameState is GameState_Level_Pause);
        }
        else
        {
            m_controlsSplash.gameObject.SetActive(false);
        }
    }


    

    private void OnTransitionStart(Menu a_menu, bool a_show)
    {
        // Selection is blocked while the menu animates, so input can't act on half-shown buttons.
        UISelection.BlockSelection(m_selectableGroup);
    }

    private void OnTransitionComplete(Menu a_menu, bool a_show)
    {
        UISelection.UnlockGroup(m_selectableGroup);

        if(a_show)
        {
            // The group is locked only if selection actually moved to it.
            if (UISelection.TrySetGroup(m_selectableGroup, false))
            {
                UISelection.LockGroup(m_selectableGroup);
            }

            if(SkipToSettings)
            {
                m_settingsSubMenu.RefreshSelection();
            }
        }
        else
        {
            // Reset order on close: clear the flag, drop the sub menus and the selection group,
            // then run any one-shot action; only when there is none does a paused level resume.
            SkipToSettings = false;

            PopAllSubMenus();
            UISelection.TryClearGroup(m_selectableGroup);

            if (OnTransitionOutAction != null)
            {
                OnTransitionOutAction();
                OnTransitionOutAction = null;
            }
            else if (Game.Instance.ActiveGameState is GameState_Level_Pause)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Play>();
            }
        }
    }

    private void OnGenericHover(UISelectable a_selectable, bool a_over)
    {
        SetMenuContents(null);
    }

    private void OnCreditsHover(UISelectable a_selectable, bool a_over)
    {
        if(a_over)
        {
            SetMenuContents(m_creditsMenuContents, m_creditsSubHeading);
        }
    }
    #region On Button Clicked functions

    private void OnResume(UISelectable a_selectable)
    {
        SetMenuContents(null);
        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.StateType.Closed);
    }

    private void OnForfeit(UISelectable a_selectable)
    {
        SetMenuContents(null);

        // On the map, when the selection is in another group than the map's own, forfeit shows an
        // error dialogue instead of the prompt.
        if(Game.Instance.ActiveGameState is GameState_Map &&
          Map.Instance.SelectableGroup.Selection.SelectedGroup != Map.Instance.SelectableGroup)
        {
          Dialogue.Show(m_forfeitErrorDialoguePrefab);
        }
        else
        {
            Dialogue forfeitDialogue = Dialogue.Show(m_forfeitPromptDialoguePrefab);
            // Option 0 is the confirm choice; the lambda captures the dialogue so Forfeit can
            // close it.
            forfeitDialogue.SetOptionAction(0, () => { Forfeit(forfeitDialogue); });

            Voice.Instance.PostTrigger(Voice.Trigger.Forfeit);
        }
    }

    private void Forfeit(Dialogue a_dialogue)
    {
        a_dialogue.Close();

        MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.State.StateName.None);
        // Game.Forfeit is deferred until OnTransitionComplete sees the hide transition finish,
        // then it runs once and is cleared.
        OnTransitionOutAction = Game.Instance.Forfeit;
    }

    private void OnCredits(UISelectable a_selectable)
    {
        SetMenuContents(m_creditsMenuContents, m_creditsSubHeading);
    }

    private void OnQuitToTitle(UISelectable a_selectable)
    {
        SetMenuContents(null);

        Dialogue quitDialogue = Dialogue.Show(m_quitDialoguePrefab);
        // Confirming signs out of the current platform, if there is one, then closes the dialogue.
        quitDialogue.SetOptionAction(0, () =>
        {
            Fentera.Platform.IPlatform currentPlatform = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
            if (currentPlatform != null)
            {
                currentPlatform.SignOut();
            }
            else
            {
                Debug.Log("Current platform is null");
            }

            quitDialogue.Close();
        });

        Voice.Instance.PostTrigger(Voice.Trigger.Quit);
    }

    private void OnQuit(UISelectable a_selectable)
    {
        SetMenuContents(null);

        Dialogue quitDialogue = Dialogue.Show(m_quitDialoguePrefab);
        // Option 0 quits the application directly.
        quitDialogue.SetOptionAction(0, Application.Quit);

        Voice.Instance.PostTrigger(Voice.Trigger.Quit);
    }

    #endregion

    /// <summary>
    /// The UISelectable and its UIButton are both toggled; the button object must carry a UIButton
    /// component.
    /// </summary>
    private void EnableButton(bool a_enable, UISelectable a_buttonSelectable)
    {
        a_buttonSelectable.enabled = a_enable;
        UIButton TempButton = a_buttonSelectable.GetComponent<UIButton>();

        TempButton.isEnabled = a_enable;
    }

    /// <summary>
    /// Only the top sub menu gets to run its OnMenuClose coroutine, which finishes before all sub
    /// menus are popped.
    /// </summary>
    public IEnumerator DoCloseMenu()
    {
        PauseSubMenu currentSubMenu = null;
        if (mSubMenuStack.Count > 0)
        {
            currentSubMenu = mSubMenuStack.Peek();
            yield return StartCoroutine(currentSubMenu.OnMenuClose());
        }

        PopAllSubMenus();
    }

    private System.Action OnTransitionOutAction;

    #region sub menu expansion

    /// <summary>
    /// Top entry is the visible sub menu; each entry has OnSubMenuBack subscribed while it is on
    /// the stack.
    /// </summary>
    private Stack<PauseSubMenu> mSubMenuStack = new Stack<PauseSubMenu>();

    private void OnSettings(UISelectable a_Selectable)
    {
        ShowSubMenu(m_settingsSubMenu);        
    }
    
    private PauseMenuContents m_currentMenuContents;

    /// <summary>
    /// Passing the current panel again does nothing. Hiding a panel resets the scroll view; showing
    /// one hides the controls splash; null hides the subheading and brings the splash back.
    /// </summary>
    public void SetMenuContents(PauseMenuContents a_contents, StringLink a_subheading = null)
    {
        if(m_currentMenuContents == a_contents)
        {
            return;
        }

        if(m_currentMenuContents != null)
        {
            m_currentMenuContents.Hide();
            m_scrollView.ResetPosition();
        }

        m_currentMenuContents = a_contents;
        if(m_currentMenuContents != null)
        {
            m_currentMenuContents.Show();
            m_scrollView.ResetPosition();
            RefreshControlsSplash(false);

            if(a_subheading != null)
            {
                UIUtils.SetLabelText(m_pauseSubLabel, a_subheading);
                m_pauseSubLabel.gameObject.SetActive(true);
            }
            else
            {
                m_pauseSubLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            m_pauseSubLabel.gameObject.SetActive(false);
            RefreshControlsSplash(true);
        }
    }

    /// <summary>
    /// Hides either the current top sub menu or, on the first push, the default grid and splash;
    /// Back is hooked before the sub menu is pushed and shown.
    /// </summary>
    public void ShowSubMenu(PauseSubMenu a_subMenu)
    {   
        PauseSubMenu currentSubMenu = null;
        if (mSubMenuStack.Count > 0)
        {
            currentSubMenu = mSubMenuStack.Peek();
            currentSubMenu.Show(false);
        }
        else
        {
            m_defaultSettingsGrid.gameObject.SetActive(false);
            RefreshControlsSplash(false);
        }

        if(a_subMenu.Subheading != null)
        {
            UIUtils.SetLabelText(m_pauseSubLabel, a_subMenu.Subheading);
            m_pauseSubLabel.gameObject.SetActive(true);
        }
        else
        {
            m_pauseSubLabel.gameObject.SetActive(false);
        }

        a_subMenu.OnBack += OnSubMenuBack;
        mSubMenuStack.Push(a_subMenu);
        a_subMenu.Show(true);
    }

    public void PopSubMenu()
    {
        // Stack.Pop throws on an empty stack, so this must only run while a sub menu is open.
        PauseSubMenu popedSubMenu = mSubMenuStack.Pop();
        popedSubMenu.OnBack -= OnSubMenuBack;
        popedSubMenu.Show(false);

        // Popping the last sub menu restores the default grid, the splash and the main selection
        // group; otherwise the sub menu below is shown again.
        if (mSubMenuStack.Count == 0)
        {
            m_defaultSettingsGrid.gameObject.SetActive(true);
            RefreshControlsSplash(true);
            UISelection.UnlockGroup(m_selectableGroup);

            if (UISelection.TrySetGroup(m_selectableGroup, false))
            {
                UISelection.LockGroup(m_selectableGroup);
            }

            m_pauseSubLabel.gameObject.SetActive(false);
        }
        else
        {
            PauseSubMenu subMenu = mSubMenuStack.Peek();
            subMenu.Show(true);
        }
    }

    /// <summary>
    /// Each popped sub menu is unsubscribed and hidden; the default view is restored even if the
    /// stack was already empty.
    /// </summary>
    private void PopAllSubMenus()
    {
        while (mSubMenuStack.Count > 0)
        {
            PauseSubMenu subMenu = mSubMenuStack.Pop();
            subMenu.OnBack -= OnSubMenuBack;
            subMenu.Show(false);
        }

        m_pauseSubLabel.gameObject.SetActive(false);
        m_defaultSettingsGrid.gameObject.SetActive(true);
        RefreshControlsSplash(true);
    }

    private void OnSubMenuBack(PauseSubMenu a_subMenu)
    {
        // Only Back from the top sub menu counts; in skip-to-settings mode it closes the whole
        // menu instead of returning to the main buttons.
        if(mSubMenuStack.Count > 0 && mSubMenuStack.Peek() == a_subMenu)
        {
            if(SkipToSettings)
            {
                CloseMenu(null);
            }
            else
            {
                PopSubMenu();
            }
            
        }
    }

    #endregion
}
