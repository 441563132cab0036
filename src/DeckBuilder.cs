/*
 * DeckBuilder runs the deck-building screen as a single instance that a state machine drives
 * through its In, SelectMode, Build and Back states. Open stores a callback and the challenge
 * card's rarity, and then enters the In state. PrepareModes rebuilds the visible modes from all
 * configured modes and wires each mode's select and cancel events to Build and BackToChallengeMap.
 * Close saves the player, challenge and profile data, can return every card, tears down the menu
 * and camera, and then runs the stored callback. The recommended-deck dialogue refills the
 * challenge's deck data and refreshes every visible mode and the challenge card's appearance.
 */
using Fentera;
using Action = System.Action;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public class DeckBuilder : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object, so
    /// destroying another instance leaves the live one in place.
    /// </summary>
    static private DeckBuilder m_instance;

    [SerializeField] private DeckBuilderStateMachine m_stateMachine;
    [SerializeField] private DeckBuilderMode[] m_allModes;
    [SerializeField] private UISelectableGroup m_modeSelectableGroup;
    [SerializeField] private UISelectableGroup m_browserSelectableGroup;
    [SerializeField] private UIGrid m_modesGrid;
    [SerializeField] private CardContainer m_challengeContainer;
    [SerializeField] private Dialogue m_recommendDialoguePrefab;
    [SerializeField] private StringLink m_platinumLimitReachedText;
    [SerializeField] private StringLink m_brimstoneLimitReachedText;
    [SerializeField] private StringLink m_companionRequirementText;

    private List<DeckBuilderMode> m_visibleModes = new List<DeckBuilderMode>();

    /// <summary>
    /// Created only in PrepareModes, so PrepareModes must run before HasNewModes or NewModes are
    /// read.
    /// </summary>
    private List<DeckBuilderMode> m_newModes;

    /// <summary>
    /// The mode being built; null means no mode is open for building, which is what IsActive
    /// reports.
    /// </summary>
    private DeckBuilderMode m_activeMode;
    /// <summary>
    /// Build copies the previous active mode here before it replaces it.
    /// </summary>
    private DeckBuilderMode m_lastMode;
    /// <summary>
    /// Set by Open and invoked as the final step of Close.
    /// </summary>
    private System.Action m_callback;

    /// <summary>
    /// Captured in Open and refreshed by UpdateChallengeAppearance.
    /// </summary>
    private CardRarity m_lastChallengeRarity;

    /// <summary>
    /// Fed by whichever mode is active, because Build moves the internal hover handler from the old
    /// mode to the new one, so subscribers never need to resubscribe.
    /// </summary>
    public Card.CardDelegate OnActiveModeBuildCardHoveredEvent;

    #region Properties

    static public DeckBuilder Instance
    {
        get { return m_instance; }
    }

    public bool IsActive
    {
        get { return m_activeMode != null; }
    }

    public CardContainer ChallengeContainer
    {
        get { return m_challengeContainer; }
    }

    public UISelectableGroup ModeSelectableGroup
    {
        get { return m_modeSelectableGroup; }
    }

    public DeckBuilderMode[] AllModes
    {
        get { return m_allModes; }
    }

    public DeckBuilderMode ActiveMode
    {
        get { return m_activeMode; }
    }

    public DeckBuilderMode LastMode
    {
        get { return m_lastMode; }
    }

    public List<DeckBuilderMode> VisibleModes
    {
        get { return m_visibleModes; }
    }

    public bool HasNewModes
    {
        get { return m_newModes.Count > 0; }
    }

    public List<DeckBuilderMode> NewModes
    {
        get { return m_newModes; }
    }

    public StringLink PlatinumLimitReachedText
    {
        get { return m_platinumLimitReachedText; }
    }

    public StringLink BrimstoneLimitReachedText
    {
        get { return m_brimstoneLimitReachedText; }
    }

    public StringLink CompanionRequirementText
    {
        get { return m_companionRequirementText; }
    }

    public UISelectableGroup BrowserSelectableGroup
    {
        get { return m_browserSelectableGroup; }
    }

    public CardRarity LastLastChallengeRarity
    {
        get { return m_lastChallengeRarity; }
    }

    public bool AllDecksReady
    {
        // With no visible modes the loop never runs and the result is true.
        get
        {
            // check if all decks are ready according to the visible modes
            for (int i = 0; i < VisibleModes.Count; ++i)
            {
                if (!VisibleModes[i].IsReady) { return false; }
            }
            return true;
        }
    }

    #endregion


    private void Awake()
    {
        m_instance = this;
        m_stateMachine.Init(this);

        // Cancelling with nothing selected in the mode group goes to OnModeCancelled with null,
        // which returns to the challenge map unless a state transition is under way.
        m_modeSelectableGroup.FallthroughSelectable.CancelAction = (s) => OnModeCancelled(null);
    }

    void OnDestroy()
    {
        if (m_instance != this) { return; }
        m_instance = null;
    }

    private void Start()
    {
        // The anchor is optional; when it is present it is tied to the deck builder camera.
        ScreenToWorldAnchor anchor = m_challengeContainer.GetComponent<ScreenToWorldAnchor>();
        if(anchor != null)
        { 
            anchor.TargetCamera = CardCamera.Instance.DeckBuilderCamera.Camera;
        }

        // The screen stays hidden after startup until Open activates it.
        gameObject.SetActive(false);
    }

    public void SetActiveState<T>() where T : DeckBuilderState
    {
        m_stateMachine.SetActiveState<T>();
    }

    #region State Management

    public void Open(Action a_callback)
    {
        m_callback = a_callback;
        // hidden since Start (and after each deal), shown while open
        gameObject.SetActive(true);
        // Snapshot of the challenge card's rarity, taken before the In state starts.
        m_lastChallengeRarity = Challenge.Instance.Card.Rarity;
        SetActiveState<DeckBuilderState_In>();
    }

    public void Close(bool a_clearAll)
    {
        // The deck, loadout and challenge are written to the profile and the profile is saved
        // before any cards are cleared below.
        Player.Instance.SaveDeckCardSet();
        Player.Instance.SaveLoadoutCardSet();
        Challenge.SaveToProfile(Challenge.Instance); // save any changes to the challenge
        ProfileManager.Instance.SaveAsync(true);

        if (a_clearAll)
        {
            Card card;
            // Takes the current top card on each pass and relies on Back removing it from the
            // container, until Count reaches zero.
            while (m_challengeContainer.Cards.Count > 0)
            {
                card = m_challengeContainer.TopCard;
                card.Back();
            }
        }
        MenuManager.Instance.Pop(MenuManager.Instance.DeckBuilderSelectModeMenu.Priority);
        CardCamera.Instance.Remove(CardCamera.Instance.DeckBuilderCamera);
        UISelection.BlockSelection(ModeSelectableGroup);

        if (a_clearAll)
        {
            for (int i = 0; i < VisibleModes.Count; ++i)
            {
                VisibleModes[i].ClearCards();
            }
            
        }
        // The callback runs only after all teardown is done.
        if (m_callback != null) { m_callback(); }
    }

    public void QuickChallengeStart()
    {
        // Empties each visible mode without saving, closing or changing state.
        for (int i = 0; i < VisibleModes.Count; ++i)
        {
            VisibleModes[i].ClearCards();
        }
    }

    public void PrepareModes()
    {
        // Unhooking the previous visible modes keeps handlers from being subscribed twice when
        // PrepareModes runs again.
        if (VisibleModes != null)
        {
            for (int i = 0; i < VisibleModes.Count; i++)
            {
                DeckBuilderMode cur_mode = VisibleModes[i];
                cur_mode.Disable();
                cur_mode.OnSelected -= OnModeSelected;
                cur_mode.OnCancelled -= OnModeCancelled;
            }
        }
        m_modeSelectableGroup.ClearHistory();
        VisibleModes.Clear();
        m_newModes = new List<DeckBuilderMode>();

        // The first mode that has cards and a positive limit becomes the default selectable.
        DeckBuilderMode default_mode = null;
        for (int i = 0; i < m_allModes.Length; i++)
        {
            DeckBuilderMode cur_mode = m_allModes[i];
            Dungeon dungeon = Challenge.Instance.Dungeon;
            List<Card> card_pool = cur_mode.CardPoolSourceCards;
            // Modes with an empty source pool never appear. A mode with a positive limit is
            // unlocked, enabled and initialised; if Init returns true it is recorded as new and
            // disabled again but still shown. A mode with a zero or negative limit is shown
            // locked, but only outside tutorial dungeons that don't use stockpiles.
            if (card_pool.Count > 0)
            {
                if (cur_mode.CardLimit > 0)
                {
                    if (default_mode == null) { default_mode = cur_mode; }

                    cur_mode.OnSelected += OnModeSelected;
                    cur_mode.OnCancelled += OnModeCancelled;
                    cur_mode.Unlock();
                    cur_mode.Enable();
                    if (cur_mode.Init(card_pool))
                    {
                        m_newModes.Add(cur_mode);
                        cur_mode.Disable();
                    }
                    VisibleModes.Add(cur_mode);
                }
                else if (dungeon.Type != Challenge.DungeonType.Tutorial && !dungeon.UseStockpiles)
                {
                    cur_mode.Lock();
                    cur_mode.Enable();
                    VisibleModes.Add(cur_mode);
                }

            }
        }
        // When no mode qualifies, the default selectable is cleared.
        if (default_mode != null) { m_modeSelectableGroup.DefaultSelectable = default_mode.Deck.Selectable; }
        else { m_modeSelectableGroup.DefaultSelectable = null; }
        // The grid is laid out again after the visible set changes, and then each mode's display
        // is refreshed.
        m_modesGrid.Reposition();
        for (int i = 0; i < VisibleModes.Count; i++)
        {
            VisibleModes[i].UpdateDisplay(true);
        }
    }

    public void Build(DeckBuilderMode a_mode)
    {
        // check if we are hovering a container with filters active
        if (m_stateMachine.ActiveState is DeckBuilderState_Build)
        {
            DeckBuilderState_Build state_Build = m_stateMachine.ActiveState as DeckBuilderState_Build;
            if (state_Build.FiltersActive())
            {
                state_Build.HideFilters();
                return;
            }
        }

        m_lastMode = m_activeMode;

        if (m_lastMode != null)
        {
            m_activeMode.OnBuildCardHoveredEvent -= OnActiveModeBuildCardHovered;
        }

        m_activeMode = a_mode;

        // A null mode sends the screen back to mode selection; otherwise the new mode forwards its
        // hover events and the Build state starts.
        if (m_activeMode == null)
        {
            SetActiveState<DeckBuilderState_SelectMode>();
        }
        else
        {
            m_activeMode.OnBuildCardHoveredEvent += OnActiveModeBuildCardHovered;
            SetActiveState<DeckBuilderState_Build>();
        }
    }

    public void BackToChallengeMap()
    {
        SetActiveState<DeckBuilderState_Back>();
    }

    #endregion

    #region Recommended Deck

    public void PromptRecommendedDeck()
    {
        // Option 0 clears all four card lists before the refill and option 1 refills without
        // clearing; each passes its own effect name on to TriggerEffect.
        Dialogue dialogue = Dialogue.Show(m_recommendDialoguePrefab);
        dialogue.SetOptionAction(
            0,
            delegate ()
            {
                ClearAndRecommendedDeck(dialogue, "deckbuilder_recommend_clear_fill");
            }
        );

        dialogue.SetOptionAction(
            1,
            delegate ()
            {
                RecommendedDeck(dialogue, "deckbuilder_recommend_fill");
            }
        );
    }

    private void ClearAndRecommendedDeck(Dialogue a_dialogue, string a_effect)
    {
        Fentera.Data.PlayerDeckData playerDeckData = Challenge.Instance.PlayerDeckData;
        playerDeckData.EncounterCardData.Clear();
        playerDeckData.EquipmentCardData.Clear();
        playerDeckData.CompanionCardData.Clear();
        playerDeckData.LoadoutCardData.Clear();
        RecommendedDeck(a_dialogue, a_effect);
    }

    private void RecommendedDeck(Dialogue a_dialogue, string a_effect)
    {
        // The dialogue closes first, and then the challenge's deck data is filled from the
        // player's deck and loadout card sets.
        a_dialogue.Close();

        Challenge challenge = Challenge.Instance;
        PlayerDeckUtils.RecommendDeck(
            ProfileManager.Instance.Profile,
            challenge.PlayerDeckData,
            challenge,
            challenge.Dungeon,
            Player.Instance.DeckCardSet.Cards,
            Player.Instance.LoadoutCardSet.Cards
        );

        // Each visible mode takes its cards back and redraws, so the displays match the new deck
        // data.
        foreach (DeckBuilderMode mode in VisibleModes)
        {
            mode.ReturnCards();
            mode.UpdateDisplay(true);
        }

        UIManager.Instance.TriggerEffect(a_effect);

        Voice.Instance.PostTrigger(Voice.Trigger.RecommendedDeck);

        // The start element on the nav bar is highlighted according to whether every visible deck
        // is now ready.
        UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_dbstart, AllDecksReady);

        // Difficulties are recomputed from the pools of all modes, not only the visible ones.
        Challenge.UpdateDifficulties(Challenge.Instance, AllModeCards);

        UpdateChallengeAppearance();
    }

    #endregion

    #region Event Handlers

    private void OnModeSelected(DeckBuilderMode a_mode)
    {
        Build(a_mode);
    }

    private void OnModeCancelled(DeckBuilderMode a_mode)
    {
        // Cancel requests are ignored while the active state is transitioning.
        if (m_stateMachine.ActiveState != null && m_stateMachine.ActiveState.Transitioning) { return; }
        BackToChallengeMap();
    }

    private void OnActiveModeBuildCardHovered(Card a_card)
    {
        if (OnActiveModeBuildCardHoveredEvent != null) { OnActiveModeBuildCardHoveredEvent(a_card); }
    }

    #endregion

    public void UpdateChallengeAppearance()
    {
        Challenge challenge = Challenge.Instance;
        // Redraws the rarity look and stores the resulting rarity as the latest snapshot.
        challenge.Card.UpdateRarityAppearance(true);
        m_lastChallengeRarity = challenge.Card.Rarity;
    }

    private IEnumerable<Card> AllModeCards
    {
        // Yields lazily each card of each configured mode's CardPool in mode order, and includes
        // hidden and locked modes.
        get
        {
            for (int i = 0; i < AllModes.Length; i++)
            {
                DeckBuilderMode mode = AllModes[i];
                for (int y = 0; y < mode.CardPool.Count; y++)
                {
                    yield return mode.CardPool[y];
                }
            }
        }
    }
}
