/*
 * Presents an encounter's current page: its text, queued announcements and option buttons, turning
 * a chosen button into an option executed on the page. UpdatePage fills the text and schedules
 * button creation after the tree's next-page delay, which Update counts down before calling
 * SetPageOptions. OnEncounterRefreshed rebuilds the buttons in place while keeping the hovered
 * option. A chosen button moves to the selected-choice anchor with a short tween, the rest are
 * cleared, and the option executes when the tween completes. Focus and Unfocus gate group locking,
 * number-key input and the Twitch vote button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EncounterPanel : MonoBehaviour
{
    /// <summary>
    /// A pending request to build option buttons: Update waits until m_timer reaches Delay, then
    /// builds them, passing SelectionIndex (-1 for no preferred option) as the option to hover.
    /// </summary>
    private class PageOptionsData
    {
        public EncounterTree EncounterTree;
        public Page Page;
        public float Delay;
        public int SelectionIndex = -1;
    }

    public delegate void OnEndEncounterHandler();

    [SerializeField] private UILabel m_pageText;
    [SerializeField] private UILabel m_announcementText;
    [SerializeField] private UISprite m_announcementSprite;
    [SerializeField] private PageOptionButton m_pageOptionButtonPrefab;
    [SerializeField] private PageOptionButton m_nextPageOptionButtonPrefab;
    [SerializeField] private UITable m_layoutTable;
    [SerializeField] private UITable m_pageOptionTable;
    [SerializeField] private Transform m_selectedChoiceTransform;
    [SerializeField] private EffectSet m_effectSet;
    [SerializeField] private Model m_model;
    [SerializeField] private UISelectableGroup m_selectableGroup;

    public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }
    private Page m_currentPage = null;
    private List<PageOptionButton> m_pageOptionButtons = new List<PageOptionButton>();
    /// <summary>
    /// The button of the last picked option, kept under m_selectedChoiceTransform after the other
    /// buttons are cleared; it is destroyed on the next choice or by a ResetPanel that clears it.
    /// </summary>
    private PageOptionButton m_lastChosenButton = null;
    private Color m_defaultAnnouncementSpriteColor;
    private PageOptionsData m_pageOptionsData;
    private float m_timer = 0.0f;
    /// <summary>
    /// True only between Focus and Unfocus; gates number-key selection in Update.
    /// </summary>
    private bool m_listenForKeys = false;

    private void Awake()
    {
        m_model.Init( null, null );
        m_effectSet.Init();

        m_defaultAnnouncementSpriteColor = m_announcementSprite.color;

        ResetPanel();
    }

    private void Update()
    {
        if( m_pageOptionsData != null )
        {
            // The pending request is consumed on the first call where the accumulated time reaches
            // the delay; a delay of 0 builds the options on that same call.
            if( m_timer >= m_pageOptionsData.Delay )
            {
                SetPageOptions( m_pageOptionsData.EncounterTree, m_pageOptionsData.Page, m_pageOptionsData.SelectionIndex );
                m_pageOptionsData = null;
            }
            else
            {
                m_timer += Time.deltaTime;
            }
        }

        UISelection selection = SelectableGroup.Selection;
        if( selection.IsValid && m_listenForKeys )
        {
            // Keys 1-9 map to buttons by list position: the button at index i answers
            // KeyCode.Alpha1 + i, so index 0 is key 1 and index 8 is key 9; buttons past the ninth
            // have no key.
            const int maxKeys = 9;
            for( int i = 0; i < m_pageOptionButtons.Count && i < maxKeys; ++i )
            {
                PageOptionButton button = m_pageOptionButtons[ i ];
                // Continue and disabled buttons ignore number keys but still use up their
                // position's key; for example, a disabled button at index 1 leaves key 2 unused.
                if( button.IsContinueOption || button.State == PageOptionButton.StateType.Disabled ) { continue; }

                KeyCode key = ( KeyCode )( (int)KeyCode.Alpha1 + i );
                if( Input.GetKeyDown( key ) )
                {
                    OnOptionChosen( button, button.OptionIndex );
                }
            }
        }
    }

    public void AttachEncounter( Encounter a_encounter )
    {
        // These handlers are removed again by DetachEncounter on the same encounter.
        a_encounter.OnCurrentPageSet += UpdatePage;
        a_encounter.OnRefresh += OnEncounterRefreshed;

        ResetPanel();
    }

    public void DetachEncounter( Encounter a_encounter )
    {
        ResetPanel();

        a_encounter.OnCurrentPageSet -= UpdatePage;
        a_encounter.OnRefresh -= OnEncounterRefreshed;

        SelectableGroup.ClearHistory();
    }

    private void ResetPanel( bool a_clearLastChosenOption = true )
    {
        m_currentPage = null;
        m_pageText.text = string.Empty;
        m_announcementText.text = string.Empty;
        m_announcementText.transform.parent.gameObject.SetActive( false );
        m_announcementSprite.enabled = false;
        m_layoutTable.Reposition();

        // UpdatePage passes false, so the previous choice's button is kept while the new page text
        // is set.
        if( a_clearLastChosenOption && m_lastChosenButton != null )
        {
            Destroy( m_lastChosenButton.gameObject );
        }
    }

    private void ClearPageOptions()
    {
        // Each button leaves the selectable group as well as being destroyed.
        for( int i = m_pageOptionButtons.Count - 1; i >= 0; --i )
        {
            PageOptionButton button = m_pageOptionButtons[ i ];
            SelectableGroup.Remove( button.Selectable );
            Destroy( button.gameObject );
        }
        m_pageOptionTable.Reposition();
        m_pageOptionButtons.Clear();
    }

    private void UpdatePage( EncounterTree a_encounterTree, AnnouncementQueue a_announcementQueue, Page a_page )
    {
        ResetPanel( false );
        m_pageText.text = string.Empty;

        // A null text hides the page label instead of showing it empty.
        VariableString pageText = a_page.GetNextText();

        if( pageText != null )
        {
            m_pageText.gameObject.SetActive( true );
            UIUtils.SetLabelText( m_pageText, pageText, Encounter.Instance.StringLibrary );
        }
        else
        {
            m_pageText.gameObject.SetActive( false );
        }

        UILocalize local = m_announcementText.GetComponent<UILocalize>();
        local.Clear();

        bool hasAnouncement = a_announcementQueue.Any;
        if( hasAnouncement )
        {
            Announcement firstAnnouncement = null;
            // All announcements are appended into one label in queue order, while the icon and
            // tint come from the first one only.
            foreach( Announcement announcement in a_announcementQueue.Announcements )
            {
                if( firstAnnouncement == null ) { firstAnnouncement = announcement; }
                UIUtils.AppendText( m_announcementText, announcement.Reader, announcement.Library, announcement.ColourSchemeKey, announcement.Params );
            }
            m_announcementText.transform.parent.gameObject.SetActive( true );

            m_announcementSprite.spriteName = firstAnnouncement.Icon.SpriteName;
            UIColourScheme.ColourScheme colourScheme = UI2D.Instance.ColourScheme.GetTextColour( firstAnnouncement.ColourSchemeKey );
            // The tint is the default sprite colour run through the first announcement's colour
            // scheme, then multiplied by the default colour again.
            Color colourValue = UIColourScheme.ApplyColourScheme( new HSBColor( m_defaultAnnouncementSpriteColor ), colourScheme );
            m_announcementSprite.color = m_defaultAnnouncementSpriteColor * colourValue;
        }

        // The queue is emptied after display, so these announcements are not shown again on a
        // later page.
        a_announcementQueue.Clear();

        m_layoutTable.Reposition();

        if( hasAnouncement )
        {
            // The sprite is anchored and enabled only after the layout table has repositioned, so
            // its anchors follow the final layout.
            m_announcementSprite.UpdateAnchors();
            m_announcementSprite.enabled = true;
        }

        m_currentPage = a_page;

        TriggerEffect( "choice" );

        Focus();

        PageOptionsData data = new PageOptionsData();
        data.EncounterTree = a_encounterTree;
        data.Page = a_page;
        data.Delay = a_encounterTree.ConsumeNextPageDelay();
        AddPageOptionsData( data );
    }

    private void AddPageOptionsData( PageOptionsData a_data )
    {
        ClearPageOptions();

        m_pageOptionsData = a_data;
        m_timer = 0.0f;

        // Calling Update directly lets a zero delay build the options at once rather than a frame
        // later; otherwise it adds this frame's deltaTime to the timer.
        Update();
    }

    private void OnOptionChosen( PageOptionButton a_pageOptionButton, int a_index )
    {
        if( m_lastChosenButton != null )
        {
            Destroy( m_lastChosenButton.gameObject );
        }
        // Unfocusing first stops number-key and Twitch-vote choices while the chosen button
        // animates.
        Unfocus();

        TransitionOption( a_pageOptionButton, a_index );
    }

    private void TransitionOption( PageOptionButton a_pageOptionButton, int a_index )
    {
        m_pageText.text = string.Empty;
        m_announcementText.text = string.Empty;
        m_announcementSprite.enabled = false;

        a_pageOptionButton.OnTransition();
        // Removing it from the list before ClearPageOptions below lets it survive that clear; it
        // is taken out of the selectable group separately.
        m_pageOptionButtons.Remove( a_pageOptionButton );
        m_lastChosenButton = a_pageOptionButton;

        m_lastChosenButton.SetState( PageOptionButton.StateType.Disabled );
        m_lastChosenButton.transform.parent = m_selectedChoiceTransform;
        SelectableGroup.Remove( m_lastChosenButton.Selectable );

        // The option executes only after the 0.25 s move to the selected-choice anchor completes,
        // using the captured index.
        Go.to( m_lastChosenButton.transform, 0.25f, new GoTweenConfig()
            .localPosition( Vector3.zero, false )
            .onComplete( ( a ) => OnTransitionOptionComplete( a_index ) ) );

        ClearPageOptions();
    }

    private void OnTransitionOptionComplete( int a_index )
    {
        // For a normal option, a_index matches its position in the page's Options, because
        // SetPageOptions builds its data in that order. The appended fallback continue and the
        // cheat exit get an index at or past the end of Options, for example 3 on a page with
        // three options.
        m_currentPage.ExecuteOption( a_index );
    }

    public void TriggerEffect( string a_event )
    {
        m_effectSet.Trigger( a_event, m_model );
    }

    private void OnEncounterRefreshed( Encounter a_encounter )
    {
        // In case we've added more options on refresh
        if( m_currentPage != null )
        {
            // Rebuilding happens only if at least one option now evaluates false; if all pass, the
            // existing buttons are kept.
            bool isOptionHidden = m_currentPage.Options.Any( o => !o.Evaluate( a_encounter.behaviour.agent, a_encounter.behaviour.blackboard, a_encounter.behaviour.nestedBlackboards ) );

            if( isOptionHidden )
            {
                int selectionIndex = -1;

                // The hovered button's OptionIndex is passed on, so the rebuilt list hovers the
                // same option again if it is still shown.
                PageOptionButton hoveredButton = m_pageOptionButtons.FirstOrDefault( b => b.Selectable == b.Selectable.Selection.HoveredObject );
                if( hoveredButton != null )
                {
                    selectionIndex = hoveredButton.OptionIndex;
                }

                SetPageOptions( a_encounter.behaviour, m_currentPage, selectionIndex );
            }
        }
    }

    private void SetPageOptions( EncounterTree a_encounterTree, Page a_page, int a_selectedOptionIndex )
    {
        ClearPageOptions();

        List<PageOptionButton.Data> pageOptionData = new List<PageOptionButton.Data>();

        // Check for "continue" option
        bool anyValidOptions = false;
        // When the page must show all its content and some remains, a single continue button is
        // the only entry and the page's options are not listed.
        if( a_page.UseAllContent && a_page.AnyContentRemaining )
        {
            PageOptionButton.Data data = new PageOptionButton.Data();
            data.Prefab = m_nextPageOptionButtonPrefab;
            data.IsContinueOption = true;
            data.Option = new Page.Option();
            pageOptionData.Add( data );
        }
        else
        {
            for( int i = 0; i < a_page.Options.Count; ++i )
            {
                PageOptionButton.Data basicOptionData = new PageOptionButton.Data();
                Page.Option option = a_page.Options[ i ];

                if( option.Evaluate( a_encounterTree.agent, a_encounterTree.blackboard, a_encounterTree.nestedBlackboards ) )
                {
                    anyValidOptions = true;
                }

                basicOptionData.Option = option;
                // An option whose content has no key or resolves to empty text becomes a continue
                // button rather than a labelled one.
                if( option.Content != null && option.Content.HasKey && !string.IsNullOrEmpty( option.Content.GetValue( a_encounterTree.StringLibrary ) ) )
                {
                    basicOptionData.Prefab = m_pageOptionButtonPrefab;
                    basicOptionData.StringLibrary = a_encounterTree.StringLibrary;
                }
                else
                {
                    basicOptionData.Prefab = m_nextPageOptionButtonPrefab;
                    basicOptionData.IsContinueOption = true;
                }

                pageOptionData.Add( basicOptionData );
            }

            // When no option evaluates true, a default continue option is appended after the
            // listed ones.
            if( pageOptionData.Count == 0 || !anyValidOptions )
            {
                // Add a continue button if there are no valid options
                PageOptionButton.Data data = new PageOptionButton.Data();
                data.Prefab = m_nextPageOptionButtonPrefab;
                data.IsContinueOption = true;
                data.Option = new Page.Option();
                pageOptionData.Add( data );
            }
        }

        PageOptionButton firstButton = null;
        for( int i = 0; i < pageOptionData.Count; ++i )
        {
            PageOptionButton.Data data = pageOptionData[ i ];
            bool isOptionValid = data.Option.Evaluate( a_encounterTree.agent, a_encounterTree.blackboard, a_encounterTree.nestedBlackboards );
            // An invalid option is skipped if HideOnFailure is set, otherwise shown disabled.
            // OptionIndex stays the data index i, while ButtonIndex counts only created buttons,
            // so they differ once one is hidden: with option 1 hidden, button 1 has OptionIndex 2.
            if( !isOptionValid && data.Option.HideOnFailure ) { continue; }

            data.OptionIndex = i;
            data.ButtonIndex = m_pageOptionButtons.Count;
            if( !isOptionValid ) { data.InitialState = PageOptionButton.StateType.Disabled; }

            PageOptionButton optionButton = ObjectUtils.Instantiate( data.Prefab, m_pageOptionTable.transform );
            SelectableGroup.Add( optionButton.Selectable );
            optionButton.Init( data );
            optionButton.OnOptionChosen += OnOptionChosen;

            // Each new button is linked with the previously created one for up and down
            // navigation.
            if( data.ButtonIndex > 0 )
            {
                optionButton.Selectable.selectOnUp = m_pageOptionButtons[ data.ButtonIndex - 1 ].Selectable;
                m_pageOptionButtons[ data.ButtonIndex - 1 ].Selectable.selectOnDown = optionButton.Selectable;
            }

            // Record the first button
            if( i == a_selectedOptionIndex )
            {
                firstButton = optionButton;
            }

            m_pageOptionButtons.Add( optionButton );
        }

        // With the cheat enabled, an extra exit button is appended that routes through
        // OnCheatOptionChosen.
        if( DebugMenu_Cheats.EncounterExitOption )
        {
            PageOptionButton.Data data = new PageOptionButton.Data();
            data.Option = new Page.Option();
            data.OptionIndex = pageOptionData.Count;
            data.ButtonIndex = m_pageOptionButtons.Count;

            PageOptionButton optionButton = ObjectUtils.Instantiate( m_pageOptionButtonPrefab, m_pageOptionTable.transform );
            SelectableGroup.Add( optionButton.Selectable );
            optionButton.Init( data );
            optionButton.OnOptionChosen += OnCheatOptionChosen;

            PageOptionButton previousButton = m_pageOptionButtons[ data.ButtonIndex - 1 ];
            optionButton.Selectable.selectOnUp = previousButton.Selectable;
            previousButton.Selectable.selectOnDown = optionButton.Selectable;

            m_pageOptionButtons.Add( optionButton );

            if( m_pageOptionButtons.Count == 1 )
            {
                firstButton = optionButton;
            }
        }

        // With two or more buttons, up from the first wraps to the last and down from the last
        // wraps to the first.
        if( m_pageOptionButtons.Count > 1 )
        {
            UISelectable firstSelectable = m_pageOptionButtons.First().Selectable;
            UISelectable lastSelectable = m_pageOptionButtons.Last().Selectable;
            firstSelectable.selectOnUp = lastSelectable;
            lastSelectable.selectOnDown = firstSelectable;
        }

        m_pageOptionTable.Reposition();

        // Focus the group
        UISelection selection = SelectableGroup.Selection;
        if( selection.SelectedGroup != SelectableGroup )
        {
            Focus();
        }

        // A lone continue button is also locked as hovered.
        bool lockHoveredButton = m_pageOptionButtons.Count == 1 && m_pageOptionButtons[ 0 ].IsContinueOption;
        // The button matching the requested option index is preferred; otherwise the first button
        // in Default state is tried.
        if( !TryHoverButton( firstButton, lockHoveredButton ) )
        {
            foreach( PageOptionButton button in m_pageOptionButtons )
            {
                if( TryHoverButton( button, lockHoveredButton ) )
                {
                    break;
                }
            }
        }

        // Show twitch vote navbar option
        if( m_pageOptionButtons.Count > 1 )
        {
            TwitchManager twitch = TwitchManager.Instance;
            if( twitch != null && twitch.IsConnected && twitch.CanVoteOnEncounter )
            {
                // The nav bar highlight appears only while fewer than 5 encounter votes have been
                // used; the vote button is set regardless of that count.
                if( twitch.EncounterVoteUsedCount < 5 )
                {
                    UI2D.Instance.HighlightNavBarElement( NavBarControl.NavElementTag.navbar_twitchvote, true );
                }

                NavBarButton.Data navButton = new NavBarButton.Data();
                navButton.Action = s => StartTwitchVote();
                navButton.Text = UIStrings.Instance.TwitchVote;
                navButton.Element = NavBarControl.NavElementTag.navbar_twitchvote;
                UI2D.Instance.PrimaryNavBar.SetF3Button( navButton );
            }
        }
    }

    private bool TryHoverButton( PageOptionButton a_button, bool a_lock )
    {
        // Returns true whenever the button exists and is in Default state, even if TryHover fails,
        // so the fallback loop in SetPageOptions stops at the first such button; the lock applies
        // only after a successful hover.
        if( a_button != null && a_button.State == PageOptionButton.StateType.Default )
        {
            if( UISelection.TryHover( a_button.Selectable ) )
            {
                if( a_lock )
                {
                    UISelection.LockHoveredObject( a_button.Selectable );
                }
            }
            return true;
        }
        return false;
    }

    public void Focus()
    {
        m_listenForKeys = true;

        // The group is unlocked first so TrySetGroup can switch to it, and locked again only if
        // the switch succeeded.
        UISelection.UnlockGroup( SelectableGroup );
        if( UISelection.TrySetGroup( SelectableGroup ) )
        {
            UISelection.LockGroup( SelectableGroup, null );
        }
    }

    private void Unfocus()
    {
        m_listenForKeys = false;

        UISelection.UnlockGroup( SelectableGroup );
        // Blocking the group, clearing the F3 vote button and stopping any running vote leaves no
        // way to choose again until the next Focus.
        UISelection.BlockSelection( SelectableGroup );

        UI2D.Instance.PrimaryNavBar.ClearF3Button();

        StopTwitchVote();
    }

    private void StartTwitchVote()
    {
        UI2D.Instance.PrimaryNavBar.ClearF3Button();
        UI2D.Instance.HighlightNavBarElement( NavBarControl.NavElementTag.navbar_twitchvote, false );

        TwitchManager twitch = TwitchManager.Instance;
        if( twitch != null && twitch.IsConnected && twitch.CanVoteOnEncounter )
        {
            // The count rises with each vote started; SetPageOptions compares it with 5 to decide
            // on the highlight.
            twitch.EncounterVoteUsedCount++;
            twitch.StartEncounterVote( m_pageOptionButtons );
        }
    }

    private void StopTwitchVote()
    {
        if( TwitchManager.Instance )
        {
            TwitchManager.Instance.StopEncounterVote();
        }
    }

    private void OnCheatOptionChosen( PageOptionButton a_pageOptionButton, int a_index )
    {
        Debug.LogWarning( "********DEBUG ENCOUNTER EXIT USED**********" );

        // The cheat exit follows the same transition as a normal choice, with its index past the
        // page's real options.
        OnOptionChosen( a_pageOptionButton, a_index );
    }
}
