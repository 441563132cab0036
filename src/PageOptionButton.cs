/*
 * Drives one selectable option button on a page. Init takes a Data bundle, sets the numbered
 * label, name and binding key, fills in the option text and hooks hover and click handlers. The
 * state, which is Default, Hovered or Disabled, controls whether the button can be selected and
 * which colour it uses. Clicks reach OnOptionChosen only while the button is not Disabled. While a
 * Twitch encounter vote that includes this button is running, the button shows its share of the
 * votes. OnTransition and OnDestroy remove the Twitch subscriptions.
 */
using UnityEngine;


public class PageOptionButton : MonoBehaviour
{
    public enum StateType
    {
        Default,
        Hovered,
        Disabled
    }

    /// <summary>
    /// ButtonIndex is zero-based and becomes the visible number; OptionIndex is the value that
    /// OnOptionChosen reports back.
    /// </summary>
    public class Data
    {
        public PageOptionButton Prefab;
        public Page.Option Option;
        public StringLibrary StringLibrary;
        public int OptionIndex;
        public int ButtonIndex;
        public bool IsContinueOption;
        public StateType InitialState;
    }

    public delegate void OnOptionChosenDelegate(PageOptionButton a_pageOptionButton, int a_optionIndex);

    [SerializeField]
    private UILabel m_text;
    [SerializeField]
    private UILabel m_utilityText;
    [SerializeField]
    private UILabel m_letterText;
    [SerializeField]
    private UILabel m_twitchText;
    
    [SerializeField]
    private UISprite m_sprite;
    [SerializeField]
    private UISelectable m_selectable;
    [SerializeField]
    private UISprite m_leftArrow;
    [SerializeField]
    private UISprite m_rightArrow;

    [SerializeField]
    private Color m_selectedColour;
    [SerializeField]
    private Color m_unselectedColour;
    [SerializeField]
    private Color m_disabledColour;

    [SerializeField]
    private Collider m_collider;

    private int m_optionIndex;
    private StateType m_state;
    private bool m_isContinueOption;

    private TwitchManager.Vote m_twitchVote;
    private TwitchManager.VoteOption m_twitchVoteOption;

    public StateType State
    {
        get { return m_state; }
    }

    public UILabel TextLabel
    {
        get { return m_text; }
    }

    public UISelectable Selectable
    {
        get { return m_selectable; }
    }

    public int OptionIndex {
        get { return m_optionIndex; }
    }
    public OnOptionChosenDelegate OnOptionChosen { get; set; }

    public bool IsContinueOption
    {
        get { return m_isContinueOption; }
    }

    /// <summary>
    /// The order matters: OnHovered(false) first sets Default and hides the arrows, then
    /// SetState(InitialState) overrides it, so a Disabled initial state is kept.
    /// </summary>
    public void Init(Data a_data)
    {
        // Force initial state
        OnHovered(m_selectable, false);

        m_isContinueOption = a_data.IsContinueOption;
        m_selectable.OnHoverEvent += OnHovered;
        // SelectAction is assigned rather than added to, so it replaces any earlier click handler
        // on the selectable.
        m_selectable.SelectAction = OnClicked;
        m_optionIndex = a_data.OptionIndex;
        SetState(a_data.InitialState);

        // A ButtonIndex of 0 yields the label "1)", the object name "1" and the binding key "1".
        int index = a_data.ButtonIndex + 1;
        if (m_letterText != null)
        {
            m_letterText.text = index + ")";
        }

        gameObject.name = index.ToString();
        
        Selectable.bindingKey = index.ToString();

        if(m_text != null)
        UIUtils.SetLabelText(m_text, a_data.Option.Content, a_data.StringLibrary);
        if (m_utilityText != null)
        {
            m_utilityText.UpdateAnchors();
            UIUtils.SetLabelText(m_utilityText, a_data.Option.UtilityText, a_data.StringLibrary);
        }
        
        if (m_rightArrow != null)
        {
            m_rightArrow.UpdateAnchors();
        }

        // When no collider is assigned, NGUI adds one to the widget; m_collider stays null, so
        // OnTransition will not disable that added collider.
        if (m_collider == null)
        {
            NGUITools.AddWidgetCollider(gameObject);
        }

        SubscribeToTwitch();
    }

    /// <summary>
    /// Default and Hovered are both selectable and only Disabled blocks selection; the colour is
    /// applied before the new state is stored.
    /// </summary>
    public void SetState(StateType a_state)
    {
        switch (a_state)
        {
            case StateType.Default:
            case StateType.Hovered:
                {
                    m_selectable.IsSelectable = true;
                    break;
                }
            case StateType.Disabled:
                {
                    m_selectable.IsSelectable = false;
                    break;
                }
        }

        SetColour(a_state);

        m_state = a_state;
    }

    private void OnDestroy()
    {
        UnsubscribeFromTwitch();
    }

    private void OnClicked(UISelectable a_selectable)
    {
        // A second check on top of IsSelectable, so a Disabled button never reports a choice.
        if (m_state != StateType.Disabled)
        {
            if (OnOptionChosen != null)
            {
                OnOptionChosen.Invoke(this, m_optionIndex);
            }
        }
    }

    private void OnHovered(UISelectable a_selectable, bool a_hovered)
    {
        // The state is set unconditionally, so a hover event moves a Disabled button back to
        // Hovered or Default and makes it selectable again.
        SetState(a_hovered ? StateType.Hovered : StateType.Default);

        if (m_leftArrow != null)
        {
            NGUITools.SetActive(m_leftArrow.gameObject, a_hovered);
        }

        if (m_rightArrow != null)
        {
            m_rightArrow.UpdateAnchors();
            NGUITools.SetActive(m_rightArrow.gameObject, a_hovered);
        }
    }

    private void SetColour(StateType a_state)
    {
        // Default has no case of its own and keeps the unselected colour.
        Color tmpColour = m_unselectedColour;

        switch (a_state)
        {
            case StateType.Hovered:
                {
                    tmpColour = m_selectedColour;
                    break;
                }
            case StateType.Disabled:
                {
                    tmpColour = m_disabledColour;
                    break;
                }
        }

        if (m_letterText != null)
        {
            m_letterText.color = tmpColour;
        }

        if (m_text != null)
        {
            m_text.color = tmpColour;
        }

        if (m_sprite != null)
        {
            m_sprite.color = tmpColour;
        }
    }

    /// <summary>
    /// Runs when the page moves on: it clears the utility text, hides the sprite, disables the
    /// collider so the button can't be clicked, and stops listening for votes.
    /// </summary>
    public void OnTransition()
    {
        if (m_utilityText != null)
        {
            m_utilityText.text = string.Empty;

            if (m_rightArrow != null)
            {
                m_rightArrow.UpdateAnchors();
            }
        }

        if (m_sprite != null)
        {
            m_sprite.enabled = false;
        }

        if (m_collider != null)
        {
            m_collider.enabled = false;
        }

        UnsubscribeFromTwitch();
    }

    #region Twitch
    private void SubscribeToTwitch()
    {
        // The Unity object test skips the subscription when no TwitchManager exists; a vote
        // already running is joined at once, not only on its next start event.
        TwitchManager twitchManager = TwitchManager.Instance;
        if (twitchManager)
        {
            twitchManager.OnEncounterVoteStarted += OnTwitchVoteStarted;
            twitchManager.OnEncounterVoteStopped += OnTwitchVoteStopped;

            if (twitchManager.EncounterVote != null)
            {
                OnTwitchVoteStarted(twitchManager.EncounterVote);
            }
        }

        // The vote text stays hidden unless the button was matched to an option in a running vote.
        SetTwitchState(m_twitchVote != null && m_twitchVoteOption != null);
    }

    private void UnsubscribeFromTwitch()
    {
        TwitchManager twitchManager = TwitchManager.Instance;
        if (twitchManager)
        {
            twitchManager.OnEncounterVoteStarted -= OnTwitchVoteStarted;
            twitchManager.OnEncounterVoteStopped -= OnTwitchVoteStopped;
        }
    }

    private void OnTwitchVoteStarted(TwitchManager.Vote a_vote)
    {
        // Get(this) returns this button's option in the vote, or null; the vote is tracked only
        // when a match is found.
        m_twitchVoteOption = a_vote.Get(this);

        if (m_twitchVoteOption != null)
        {
            m_twitchVote = a_vote;
            m_twitchVote.OnVotesChanged += OnTwitchVotesChanged;

            OnTwitchVotesChanged(m_twitchVote);
        }
    }

    private void OnTwitchVoteStopped(TwitchManager.Vote a_vote)
    {
        // Stop events for votes this button isn't tracking are ignored.
        if (a_vote != m_twitchVote)
        {
            return;
        }

        m_twitchVote.OnVotesChanged -= OnTwitchVotesChanged;
        m_twitchVote = null;
        m_twitchVoteOption = null;

        SetTwitchState(false);
    }

    private void OnTwitchVotesChanged(TwitchManager.Vote a_vote)
    {
        if (a_vote != m_twitchVote)
        {
            return;
        }

        string votePercentageText = null;
        int totalVoteCount = a_vote.TotalCount;
        // With no votes the text stays null and is hidden; for example, 3 of 8 votes gives 37.5,
        // which is floored to "37%".
        if (totalVoteCount > 0)
        {
            int optionVoteCount = m_twitchVoteOption.Count;
            votePercentageText = Mathf.FloorToInt(optionVoteCount / (float)totalVoteCount * 100.0f).ToString() + "%";
        }

        if(m_twitchText != null)
        {
            m_twitchText.text = votePercentageText;    
        }

        SetTwitchState(!string.IsNullOrEmpty(votePercentageText));
    }

    private void SetTwitchState(bool a_show)
    {
        if (m_twitchText != null)
        {
            m_twitchText.enabled = a_show;
        }
    }
    #endregion
}
