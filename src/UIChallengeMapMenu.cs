using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fentera;
using Fentera.Data;

/// <summary>
/// Menu of challenge-map sections. Each section with challenges gets one button, and the buttons
/// are linked into a wrapping up/down chain.
/// </summary>
public class UIChallengeMapMenu : MonoBehaviour
{
    [SerializeField] private Menu m_challengeMapMenu = null;
    [SerializeField] private Menu m_unlockMenu = null;
    [SerializeField] private Transform m_sectionLocation = null;
    [SerializeField] private UIChallengeMapMenuButton m_sectionButtonPrefab = null;
    [SerializeField] private UISelectableGroup m_selectableGroup = null;
    [SerializeField] private UISelectableGroup m_gridSelectableGroup = null;
    [SerializeField] private UIGrid m_buttonGrid = null;
    [SerializeField] private UIChallengeNav m_challengeNav = null;

    private static UIChallengeMapMenu s_instance = null;

    private UIChallengeMapSection[] m_sectionDisplayData = null;
    private List<UIChallengeMapMenuButton> m_sectionButtons = null;
    private UIChallengeMapMenuButton m_currentSelection = null;
    private bool m_initialised = false;
    private ChallengeResultData m_prevChallengeData = null;

    public static UIChallengeMapMenu Instance { get { return s_instance; } }

    public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }

    public UISelectableGroup GridSelectableGroup { get { return m_gridSelectableGroup; } }

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    public void SetPrevRun(ChallengeResultData a_data)
    {
        m_prevChallengeData = a_data;
    }

    /*
     Initialisation functions.
         */

    public void Init()
    {
        // Buttons are built only on the first call. Later calls only refresh the new-content flags
        // and the visibility.
        if (!m_initialised)
        {
            InitSections();
            m_initialised = true;
        }
        else
        {
            RefreshButtonVisibility();
        }

        // Clears the previous run, so SetPrevRun must be called after Init for the unlock sequence
        // to play.
        SetPrevRun(null);
    }

    private void OnEnable()
    {
        // The grid is laid out again on every enable.
        m_buttonGrid.Reposition();
    }

    private void RefreshButtonVisibility()
    {
        foreach (UIChallengeMapMenuButton button in m_sectionButtons)
        {
            button.HasNewContent(button.Section.HasNewContent());
            button.gameObject.SetActive(button.Section.IsVisible());
        }
    }

    private void InitSections()
    {
        // Get all the sections out of the data object
        m_sectionDisplayData = m_sectionLocation.GetComponentsInChildren<UIChallengeMapSection>();

        // Instantiate a button for each section.
        m_sectionButtons = new List<UIChallengeMapMenuButton>();
        // The section count is read once here. A section with no challenges never gets a button,
        // even if it gains challenges later.
        for (int i = 0; i < m_sectionDisplayData.Length; ++i)
        {
            UIChallengeMapSection section = m_sectionDisplayData[i];

            // If there is no content in this section for this challenge map, just skip it
            if (section.NumChallenges <= 0)
                continue;

            // Create and initialise the button for the section
            UIChallengeMapMenuButton button = Instantiate(m_sectionButtonPrefab) as UIChallengeMapMenuButton;
            // Passing false keeps the button's local transform under the grid.
            button.transform.SetParent(m_buttonGrid.transform, false);
            m_gridSelectableGroup.Add(button.Selectable);
            button.Set(section);
            m_sectionButtons.Add(button);
        }

        RefreshButtonVisibility();
        m_buttonGrid.Reposition();

        // Add to get a reference to the main selectable 
        SetupSelection();
    }

    private void SetupSelection()
    {
        // Requires at least one section with challenges, since button 0 is read unchecked.
        UIChallengeMapMenuButton lastButton = m_sectionButtons[0];
        lastButton.OnSelected += HandleOnButtonSelect;

        // Set the first one as the default (clunky but necessary as no-where else seems to handle this
        m_gridSelectableGroup.DefaultSelectable = lastButton.Selectable;
        // Navigation wraps. With buttons A, B and C, down goes A to B to C to A, and up goes the
        // other way. A single button links to itself.
        for (int i = 1; i < m_sectionButtons.Count; ++i)
        {
            UIChallengeMapMenuButton button = m_sectionButtons[i];
            lastButton.Selectable.selectOnDown = button.Selectable;

            button.Selectable.selectOnUp = lastButton.Selectable;
            button.OnSelected += HandleOnButtonSelect;

            lastButton = button;
        }

        lastButton.Selectable.selectOnDown = m_sectionButtons[0].Selectable;
        m_sectionButtons[0].Selectable.selectOnUp = lastButton.Selectable;

        // Subscribed only once, because InitSections runs only on the first Init.
        m_challengeNav.SelectableGroup.OnNavigateEvent += OnGlobalNavigation;
    }

    private void OnGlobalNavigation(InputButton a_inputButton)
    {
        // Up and Down from the nav tabs move the selection into the section grid. Other buttons
        // are left to the nav group.
        if (a_inputButton == InputButton.Up || a_inputButton == InputButton.Down)
        {
            // Force the selection to stay in the section grid
            UISelection.TrySetGroup(m_gridSelectableGroup, false);
            m_gridSelectableGroup.LastHovered.Navigate(a_inputButton);
        }
    }


    private void HandleOnButtonSelect(UIChallengeMapMenuButton a_button)
    {
        // Returns early so choosing the current section again does not hide and redisplay it.
        if (a_button.IsSelected)
        {
            // The button is already selected, just early out!
            return;
        }

        // If we already have a selection
        if (m_currentSelection != null)
        {
            // Deselect
            m_currentSelection.Deselect();
            m_currentSelection.Section.HideSection();
        }

        // Get the new selection
        m_currentSelection = a_button;

        // Show the new selection
        m_currentSelection.Select();
        SetSection(m_currentSelection.Section);
    }

    private void SetSection(UIChallengeMapSection a_section)
    {
        // We need to move the nav-tab from the last section to the next
        //   (Done the other way round as it would disable it before we can move it!)
        m_challengeNav.ClearTabs();
        // Passing RefreshChallengeMap means that choosing a section refreshes the map and may play
        // the unlock sequence.
        a_section.DisplaySection(m_challengeNav, RefreshChallengeMap);
    }

    /*
      Section Callbacks.
          */

    private void RefreshChallengeMap()
    {
        StartCoroutine(DoRefreshChallengeMap());
    }

    private IEnumerator DoRefreshChallengeMap()
    {
        ChallengeMap challengeMap = ChallengeMap.Instance;

        UISelection.BlockSelection(challengeMap.SelectableGroup);

        ProfileData profile = ProfileManager.Instance.Profile;
        ChallengeSet challengeSet = ChallengeManager.Instance.ChallengeSet;

        // List of challenges to take into account info up to the _Previous_ run we just did
        List<ChallengeData> challengeData = new List<ChallengeData>();
        // Once a run has just been done, the map is rebuilt as it stood before that run.
        if (profile.LastChallengeResult != null)
        {
            // We know a run has _just_ been done, so need to reflect last state
            for (int i = 0; i < profile.ChallengeData.Count; i++)
            {
                // Changes go to new ChallengeData objects, not to profile.ChallengeData's entries.
                ChallengeData data = new ChallengeData(profile.ChallengeData[i]);
                // A challenge completed for the first time in the last run (TimesCompleted 1)
                // counts as not completed. A challenge completed twice keeps its count of 2.
                if (data.TimesCompleted == 1 && data.Id == profile.LastChallengeResult.ChallengeId)
                {
                    data.TimesCompleted = 0;
                }
                challengeData.Add(data);
            }
        }
        else
        {
            // Just use data, nothing to modify!
            challengeData = profile.ChallengeData;
        }

        ChallengeTier lastHighestAvailableTier = challengeSet.GetHighestAvailableTier(challengeData);
        ChallengeTier lastNextLockedTier = challengeSet.GetNextLockedTier(challengeData);
        ChallengeMap.StateData unlockState = challengeMap.UpdateState(challengeData, null, lastHighestAvailableTier, lastNextLockedTier);

        // The unlock sequence plays only when the section has new content and SetPrevRun gave a
        // run. m_currentSelection must be set here.
        if (m_currentSelection.Section.HasNewContent() && m_prevChallengeData != null)
        {
            // Set up the chain
            challengeMap.UnlockSequence.Prepare(m_prevChallengeData, unlockState);

            // Prepare runs even when there is no unlock state. The sequence is then skipped.
            if (unlockState != null)
            {
                challengeMap.UnlockSequence.StartSequence(false, OnUnlockSequenceComplete);
            }
            else
            {
                OnUnlockSequenceComplete();
            }
        }
        else
        {
            // Yield due to refresh challenge map being called in an OnEnable context.
            yield return null;

            OnUnlockSequenceComplete();
        }
    }

    private void OnUnlockSequenceComplete()
    {
        m_challengeNav.RefreshGrid();
        // Cleared so the next refresh uses the profile's data as it is.
        ProfileManager.Instance.Profile.LastChallengeResult = null;

        m_challengeMapMenu.GetLocalTransitions();
        ((Behaviour)m_challengeNav.SelectableGroup).enabled = true;

        UpdateValidSelection();

        // Update the target text if appropriate
        ResumeSelection();
        UISelectable selectable = m_challengeNav.SelectableGroup.LastHovered;

        // The target is set only for a controller with a hovered tab and is cleared otherwise. On
        // a controller with a hovered object that has no UIChallengeNavTab, it is left unchanged.
        bool isController = (Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller);
        if (selectable != null && isController)
        {
            UIChallengeNavTab tab = selectable.GetComponent<UIChallengeNavTab>();
            if (tab != null)
            {
                ChallengeMap.Instance.Target = tab.ChallengeCardPrefab;
            }
        }
        else
        {
            ChallengeMap.Instance.Target = null;
        }
    }

    /// <summary>
    /// The menu group is unlocked for the clear and the move into the nav group, then locked again
    /// at the end.
    /// </summary>
    public void ResumeSelection()
    {
        UISelection.UnlockGroup(SelectableGroup);
        UISelection.TryClearGroup(SelectableGroup);
        UISelection.TrySetGroup(m_challengeNav.SelectableGroup, true);
        UISelection.LockGroup(SelectableGroup, SelectableGroup);
    }

    public void DisplayCurrentSection()
    {
        // Falls back to the first button when nothing has been chosen, so at least one button must
        // exist.
        UIChallengeMapMenuButton button = m_currentSelection != null ? m_currentSelection : m_sectionButtons[0];
        // If that button is already selected, nothing is redisplayed.
        if (!button.IsSelected)
        {
            // If we already have a selection
            if (m_currentSelection != null)
            {
                // Deselect
                m_currentSelection.Deselect();
                m_currentSelection.Section.HideSection();
            }

            // Get the new selection
            m_currentSelection = button;

            // Show the new selection
            m_currentSelection.Select();
            m_challengeNav.ClearTabs();
            // With a null callback, no map refresh or unlock sequence follows, unlike choosing a
            // section.
            button.Section.DisplaySection(m_challengeNav, null);
        }
    }

    // Shows the section already shown again, as a player's choice of it does: the map takes in the run just done
    public void RefreshCurrentSection()
    {
        if (m_currentSelection != null)
        {
            SetSection(m_currentSelection.Section);
        }
    }

    public void HighlightCurrentSection()
    {
        if (m_currentSelection != null)
        {
            m_currentSelection.Hover(true);
        }
    }

    /// <summary>
    /// The map's selection is enabled only for the main game and DLC challenge sets. These are
    /// matched by asset name against the enum names, so renaming either one disables it.
    /// </summary>
    public void UpdateValidSelection()
    {
        ((Behaviour)ChallengeMap.Instance.SelectableGroup).enabled = (ChallengeManager.Instance.ChallengeSet.name == ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString()
            || ChallengeManager.Instance.ChallengeSet.name == ChallengeManager.ChallengeSetNames.ChallengeSet_DLC.ToString());
    }
}
