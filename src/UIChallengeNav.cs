/*
 * Builds a row of navigation tabs, one per challenge card, grouped by tier, and keeps it in step
 * with ChallengeMap. Tabs are created on the first state update, linked into a wrap-around
 * left/right chain and registered with the selectable group. Each state update then refreshes lock
 * state and picks the default selection. Target changes highlight the matching tab and show either
 * the default or the locked display panel. Unlock-sequence events from the map are routed by card
 * id to the matching tab through GetTab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIChallengeNav : MonoBehaviour
{
    [SerializeField]
    private UIChallengeNavTab m_tabPrefab;
    [SerializeField]
    private UIGrid m_tabGrid;
    [SerializeField]
    private UISelectableGroup m_selectableGroup;
    [SerializeField]
    private UIChallengeNavDisplay m_defaultDisplay;
    [SerializeField]
    private UIChallengeNavDisplay m_lockedDisplay;

    /// <summary>
    /// Delay added per created tab, accumulated across all tiers: with 0.1 the first three tabs get
    /// delays 0, 0.1 and 0.2.
    /// </summary>
    [SerializeField]
    private float m_tweenInterval = .1f;

    public UIChallengeNavDisplay DefaultDisplay { get { return m_defaultDisplay; } }
    public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }

    private ChallengeMap m_challengeMap;
    private List<TabGroup> m_tabGroups = new List<TabGroup>();
    /// <summary>
    /// Keyed by challenge set name; the value is the last non-empty target card id seen in
    /// OnChallengeMapTargetSet. It is held in memory only and is used to restore the selection on
    /// the next state update.
    /// </summary>
    private Dictionary<string, string> m_sessionSelectionHistory = new Dictionary<string, string>();

    /// <summary>
    /// Tabs of one tier in creation order, so a whole tier can be locked or unlocked together.
    /// </summary>
    public class TabGroup
    {
        private ChallengeTier m_tier;
        private List<UIChallengeNavTab> m_tabs = new List<UIChallengeNavTab>();

        public TabGroup(ChallengeTier a_tier)
        {
            m_tier = a_tier;
        }

        public ChallengeTier Tier { get { return m_tier; } }
        public List<UIChallengeNavTab> Tabs { get { return m_tabs; } }
    }

    /// <summary>
    /// Lazily yields every challenge tab, tier by tier, in creation order; custom tabs added with
    /// AddCustomTab are not included.
    /// </summary>
    private IEnumerable<UIChallengeNavTab> ChallengeTabs
    {
        get
        {
            for (int i = 0; i < m_tabGroups.Count; i++)
            {
                TabGroup group = m_tabGroups[i];
                for (int j = 0; j < group.Tabs.Count; j++)
                {
                    yield return group.Tabs[j];
                }
            }
        }
    }

    /// <summary>
    /// Both display panels, so SetDisplay and the hide loop in OnChallengeMapUpdateState treat them
    /// alike.
    /// </summary>
    private IEnumerable<UIChallengeNavDisplay> Displays
    {
        get
        {
            yield return m_defaultDisplay;
            yield return m_lockedDisplay;
        }
    }

    /// <summary>
    /// Only caches the map and subscribes; tabs are built later, on the first OnUpdateState.
    /// </summary>
    private void Start()
    {
        m_challengeMap = ChallengeMap.Instance;

        m_challengeMap.OnTargetSet += OnChallengeMapTargetSet;
        m_challengeMap.OnUpdateState += OnChallengeMapUpdateState;

        // Unlock sequence events
        m_challengeMap.UnlockSequence.OnPrepareTokenState += OnPrepareTokenState;
        m_challengeMap.UnlockSequence.OnPrepareUnlocks += OnPrepareUnlocks;
        m_challengeMap.UnlockSequence.OnPrepareNextLocked += OnPrepareNextLocked;
        m_challengeMap.UnlockSequence.OnComplete_NavStart += OnCompleteStart;
        m_challengeMap.UnlockSequence.OnUnlockToken += OnUnlockToken;
        m_challengeMap.UnlockSequence.OnComplete_NavEnd += OnCompleteEnd;
        m_challengeMap.UnlockSequence.OnUnlock_Nav += OnUnlock;
        m_challengeMap.UnlockSequence.OnRevealNextLocked += OnRevealNextLocked;
    }

    public void ClearTabs()
    {
        // The group is cleared before the tabs are destroyed, so it holds no selectables of
        // removed tabs.
        SelectableGroup.Clear(false);

        if (m_tabGroups != null)
        {
            foreach (TabGroup group in m_tabGroups)
            {
                foreach (UIChallengeNavTab tab in group.Tabs)
                {
                    ObjectUtils.Destroy(tab.gameObject);
                }
            }
        }

        // With m_tabGroups empty, the next OnChallengeMapUpdateState builds the tabs again.
        m_tabGroups.Clear();
        m_tabGrid.Reposition();
    }

    /// <summary>
    /// Tiers with no cards are skipped, so every group holds at least one tab, which the first/last
    /// wiring below relies on.
    /// </summary>
    private void CreateTabs()
    {
        float tweenDelay = 0.0f;

        var tiers = ChallengeManager.Instance.ChallengeSet.ChallengeTiers;
        UIChallengeNavTab lastTabInNav = null;

        foreach (var tier in tiers)
        {
            if (tier.ChallengeCardPrefabCount > 0)
            {
                TabGroup group = new TabGroup(tier);

                for (int i = 0; i < tier.ChallengeCardPrefabCount; i++)
                {
                    var card = tier.ChallengeCardPrefabs.ElementAt(i);
                    var tab = ObjectUtils.Instantiate(m_tabPrefab, m_tabGrid.transform);
                    tab.Set(this, card);
                    tab.SetTransitionDelay(tweenDelay);
                    tweenDelay += m_tweenInterval;

                    tab.OnSelectEvent = OnTabSelected;

                    SelectableGroup.Add(tab.Selectable);

                    // Wire up nav selectables
                    if (lastTabInNav != null)
                    {
                        tab.Selectable.selectOnLeft = lastTabInNav.Selectable;
                        lastTabInNav.Selectable.selectOnRight = tab.Selectable;
                    }
                    lastTabInNav = tab;

                    group.Tabs.Add(tab);
                }

                m_tabGroups.Add(group);
            }
        }

        // Closes the chain into a loop; with a single tab, that tab points to itself on both
        // sides.
        if (m_tabGroups.Count > 0)
        {
            // wire up first and last tab
            TabGroup firstGroup = m_tabGroups[0];
            UIChallengeNavTab firstTab = firstGroup.Tabs[0];
            TabGroup lastGroup = m_tabGroups[m_tabGroups.Count - 1];
            UIChallengeNavTab lastTab = lastGroup.Tabs[lastGroup.Tabs.Count - 1];
            firstTab.Selectable.selectOnLeft = lastTab.Selectable;
            lastTab.Selectable.selectOnRight = firstTab.Selectable;
        }

        RefreshGrid();
    }

    /// <summary>
    /// Custom tabs join the grid and the selectable group but no TabGroup, so GetTab, ClearTabs and
    /// the left/right chain leave them out.
    /// </summary>
    public void AddCustomTab(UINavTab a_tab)
    {
        a_tab.transform.SetParent(m_tabGrid.transform, false);
        a_tab.transform.localPosition = Vector3.zero;

        m_selectableGroup.Add(a_tab.Selectable);

        RefreshGrid();
    }

    public void RefreshGrid()
    {
        // Sets the flag and also repositions right away.
        m_tabGrid.repositionNow = true;
        m_tabGrid.Reposition();
    }

    /// <summary>
    /// Hides both displays, builds tabs if needed, refreshes each tab's lock state, then picks the
    /// default selection in this priority: the session-history tab, the first open tab after the
    /// last played one, the first unlocked incomplete tab, the first tab that can give tokens, and
    /// finally the very first tab.
    /// </summary>
    private void OnChallengeMapUpdateState(Fentera.Data.ChallengeResultData a_lastChallengeResult, ChallengeMap.StateData a_stateData)
    {
        foreach (var display in Displays)
        {
            display.Transition.SetAutoHide(true);
        }

        if (m_tabGroups.Count == 0)
        {
            CreateTabs();
        }

        UIChallengeNavTab defaultTab = null;
        UIChallengeNavTab fromTargetTab = null;
        UIChallengeNavTab newUnlockTab = null;
        UIChallengeNavTab noHistoryTab = null;
        UIChallengeNavTab sessionHistoryTab = null;
        bool hasHistory = m_sessionSelectionHistory.ContainsKey(ChallengeManager.Instance.ChallengeSet.name);
        var challengeSet = ChallengeManager.Instance.ChallengeSet;
        var cardData = ProfileManager.Instance.Profile.ChallengeData;

        for (int i = 0; i < m_tabGroups.Count; i++)
        {
            var group = m_tabGroups[i];

            // The first tier is never locked. A later tier counts as unlocked when it meets its
            // unlock rule or is the state data's NextLockedTier.
            bool isGroupLocked = i > 0 && !group.Tier.IsUnlocked(challengeSet, cardData) && group.Tier != a_stateData.NextLockedTier;

            for (int j = 0; j < group.Tabs.Count; j++)
            {
                var tab = group.Tabs[j];
                tab.Refresh(isGroupLocked);

                // The other candidates are only gathered when this challenge set has no session
                // history.
                if (!hasHistory)
                {
                    // Marks the tab of the challenge that was just played, matched by challenge
                    // id.
                    if (a_lastChallengeResult != null && !string.IsNullOrEmpty(a_lastChallengeResult.ChallengeId) &&
                        tab.ChallengeCardPrefab.ChallengePrefab.Id == a_lastChallengeResult.ChallengeId)
                    {
                        fromTargetTab = tab;
                    }

                    if (!tab.Locked && !tab.Completed)
                    {
                        // The first unlocked, incomplete tab after the last played one becomes
                        // newUnlockTab, and fromTargetTab is cleared so later tabs can't replace
                        // it. For example, with A just played and then B open, B is chosen; tabs
                        // before A never qualify.
                        if (fromTargetTab != null && tab != fromTargetTab)
                        {
                            newUnlockTab = tab;
                            fromTargetTab = null;
                        }

                        if (defaultTab == null)
                            defaultTab = tab;
                    }

                    if (noHistoryTab == null && tab.ChallengeCardPrefab.CanGiveTokens)
                    {
                        noHistoryTab = tab;
                    }
                }

                // Compares against CardData.Id, the same id OnChallengeMapTargetSet stores; the
                // first match in scan order wins.
                if (hasHistory && sessionHistoryTab == null &&
                    tab.ChallengeCardPrefab.CardData.Id == m_sessionSelectionHistory[ChallengeManager.Instance.ChallengeSet.name])
                {
                    sessionHistoryTab = tab;
                }
            }
        }

        if (sessionHistoryTab != null)
        {
            SelectableGroup.ClearHistory();
            SelectableGroup.DefaultSelectable = sessionHistoryTab.Selectable;
        }
        else if (newUnlockTab != null)
        {
            // bias towards the new unlocked panel
            SelectableGroup.ClearHistory();
            SelectableGroup.DefaultSelectable = newUnlockTab.Selectable;
        }
        else if (defaultTab != null)
        {
            // hmm we must clear the history because a tab has been updated i.e new unlocks etc
            SelectableGroup.ClearHistory();
            SelectableGroup.DefaultSelectable = defaultTab.Selectable;
        }
        else if (noHistoryTab != null)
        {
            // hmm we must clear the history because a tab has been updated i.e new unlocks etc
            SelectableGroup.ClearHistory();
            SelectableGroup.DefaultSelectable = noHistoryTab.Selectable;
        }
        else if (m_tabGroups.Count > 0)
        {
            // The fallback keeps the group's history; every other branch clears it so the new
            // default takes effect.
            SelectableGroup.DefaultSelectable = m_tabGroups[0].Tabs[0].Selectable;
        }
    }

    private void OnChallengeMapTargetSet(string a_targetId)
    {
        // cache the last tab in this session
        if (!string.IsNullOrEmpty(a_targetId))
        {
            m_sessionSelectionHistory[ChallengeManager.Instance.ChallengeSet.name] = a_targetId;
        }

        UIChallengeNavTab targetTab = null;

        // Every tab gets UpdateTarget, with true only for the tab whose card id equals the target
        // id.
        foreach (var tab in ChallengeTabs)
        {
            if (tab.ChallengeCardPrefab.CardData.Id == a_targetId)
            {
                targetTab = tab;
            }

            tab.UpdateTarget(tab == targetTab);
        }

        if (targetTab != null)
        {
            UIChallengeNavDisplay display = m_defaultDisplay;
            UIChallengeNavDisplay.Data data = new UIChallengeNavDisplay.Data();

            // A locked target uses the locked display, with the failed requirement's text and
            // parameters as the description. An unlocked target uses the default display with no
            // description data, which makes that label tween out.
            if (targetTab.Locked)
            {
                IChallengeRequirement failed = targetTab.FailedRequirement;
                display = m_lockedDisplay;
                data.TitleData = new UIChallengeNavDisplay.TextData { Reader = targetTab.ChallengeCardPrefab.Title, StringLib = targetTab.ChallengeCardPrefab.StringLibrary };
                data.DescriptionData = new UIChallengeNavDisplay.TextData { Reader = failed.RequirementText, StringLib = failed.RequirementTextStringLibrary, Params = failed.RequirementParams };
            }
            else
            {
                data.TitleData = new UIChallengeNavDisplay.TextData { Reader = targetTab.ChallengeCardPrefab.Title, StringLib = targetTab.ChallengeCardPrefab.StringLibrary };
                data.SpriteName = targetTab.ChallengeCardPrefab.ChallengePrefab.SpriteName;

                // Gold is checked first, so a card with both tokens shows the gold border.
                if (targetTab.ChallengeCardPrefab.PlayerHasGoldToken)
                {
                    data.Border = UIChallengeNavDisplay.BorderType.Gold;
                }
                else if (targetTab.ChallengeCardPrefab.PlayerHasSilverToken)
                {
                    data.Border = UIChallengeNavDisplay.BorderType.Silver;
                }
            }

            SetDisplay(display, data);
        }
        else
        {
            // No match, including a null id, hides both displays, since no display equals null.
            SetDisplay(null, null);
        }
    }

    /// <summary>
    /// Shows only a_display and fills it with a_data; any other display hides. A display that is
    /// not one of the two panels hides both.
    /// </summary>
    public void SetDisplay(UIChallengeNavDisplay a_display, UIChallengeNavDisplay.Data a_data)
    {
        foreach (UIChallengeNavDisplay display in Displays)
        {
            if (display == a_display)
            {
                display.Transition.SetAutoShow();
                display.Set(a_data);
            }
            else
            {
                display.Transition.SetAutoHide();
            }
        }
    }

    /// <summary>
    /// The tab argument is not used; it activates whatever ChallengeMap currently targets, which a
    /// tab sets when it is hovered.
    /// </summary>
    private void OnTabSelected(UINavTab a_tab)
    {
        m_challengeMap.ActivateTargetChallenge();
    }

    /// <summary>
    /// Linear scan in creation order; returns the first tab whose card id matches, or null.
    /// </summary>
    private UIChallengeNavTab GetTab(string a_id)
    {
        for (int i = 0; i < m_tabGroups.Count; i++)
        {
            var group = m_tabGroups[i];
            for (int j = 0; j < group.Tabs.Count; j++)
            {
                var tab = group.Tabs[j];
                if (tab.ChallengeCardPrefab.CardData.Id == a_id)
                {
                    return tab;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only the tab of the last played challenge is prepared; an unknown id does nothing.
    /// </summary>
    private void OnPrepareTokenState(Fentera.Data.ChallengeResultData a_lastChallengeResult)
    {
        UIChallengeNavTab tab = GetTab(a_lastChallengeResult.ChallengeId);
        if (tab != null)
        {
            tab.PrepareTokenState(a_lastChallengeResult.GoldTokenId);
        }
    }

    private void OnPrepareUnlocks(ChallengeMap.StateData a_stateData)
    {
        // Assuming all next challenge cards will be unlocked at the same time
        List<ChallengeCard> cards = a_stateData.NewChallengeCards;
        // foreach card
        for (int i = 0; i < cards.Count; i++)
        {
            ChallengeCard card = cards[i];
            UIChallengeNavTab tab = GetTab(card.CardData.Id);
            // PrepareUnlock makes the tab read as locked with a blank sprite until OnUnlock
            // recomputes it.
            tab.PrepareUnlock();
        }
    }

    private void OnUnlock(ChallengeCard a_card)
    {
        UIChallengeNavTab tab = GetTab(a_card.CardData.Id);
        tab.Unlock();
    }

    /// <summary>
    /// Resets the unlock tweens of each next-locked card's tab, so RevealNextLocked can play them
    /// from the start.
    /// </summary>
    private void OnPrepareNextLocked(List<ChallengeCard> a_nextLockedCards)
    {
        // foreach card
        for (int i = 0; i < a_nextLockedCards.Count; i++)
        {
            ChallengeCard card = a_nextLockedCards[i];
            UIChallengeNavTab tab = GetTab(card.CardData.Id);
            tab.PrepareNextLocked();
        }
    }

    private void OnRevealNextLocked(ChallengeCard a_card)
    {
        UIChallengeNavTab tab = GetTab(a_card.CardData.Id);
        tab.RevealNextLocked();
    }

    /// <summary>
    /// This handler and the two below find the tab by the last result's challenge id, and do
    /// nothing if no tab matches.
    /// </summary>
    private void OnCompleteStart(Fentera.Data.ChallengeResultData a_lastChallengeResult)
    {
        UIChallengeNavTab tab = GetTab(a_lastChallengeResult.ChallengeId);
        if (tab != null)
        {
            tab.OnCompleteStart();
        }
    }

    private void OnUnlockToken(Fentera.Data.ChallengeResultData a_lastChallengeResult)
    {
        UIChallengeNavTab tab = GetTab(a_lastChallengeResult.ChallengeId);
        if (tab != null)
        {
            tab.UnlockToken(a_lastChallengeResult.GoldTokenId);
        }
    }

    private void OnCompleteEnd(Fentera.Data.ChallengeResultData a_lastChallengeResult)
    {
        UIChallengeNavTab tab = GetTab(a_lastChallengeResult.ChallengeId);
        if (tab != null)
        {
            tab.OnCompleteEnd();
        }
    }
}
