/*
 * Shows, on a card, the share of a live Twitch adventure vote cast for that card. Setting a card
 * subscribes to vote start and stop events and picks up any vote already running. Each vote change
 * recomputes the percentage label, and disabling unsubscribes from everything.
 */
using UnityEngine;

public class CardVoteAttachment : UICardAttachment
{
    [SerializeField] private UILabel m_voteLabel = null;
    [SerializeField] private UISprite m_backgroundSprite = null;
    [SerializeField] private Vector3 m_trialOffset = Vector3.zero;

    private TwitchManager.VoteOption m_voteOption = null;

    /// <summary>
    /// Allowed only while the manager exists and is connected; otherwise OnSet hides the object.
    /// </summary>
    public override bool CanSet(Card a_card)
    {
        TwitchManager twitchManager = TwitchManager.Instance;
        return twitchManager != null && twitchManager.IsConnected;
    }

    private void OnDisable()
    {
        TwitchManager twitchManager = TwitchManager.Instance;
        if (twitchManager)
        {
            twitchManager.OnAdventureVoteStarted -= OnVoteStarted;
            twitchManager.OnAdventureVoteStopped -= OnVoteStopped;
            if (twitchManager.AdventureVote != null)
            {
                twitchManager.AdventureVote.OnVotesChanged -= OnVotesChanged;
            }
        }
    }

    protected override void OnSet()
    {
        if (CanSet(Card))
        {
            gameObject.SetActive(true);
            TwitchManager twitchManager = TwitchManager.Instance;
            twitchManager.OnAdventureVoteStarted += OnVoteStarted;
            twitchManager.OnAdventureVoteStopped += OnVoteStopped;
            if (twitchManager.AdventureVote != null)
            {
                OnVoteStarted(twitchManager.AdventureVote);    
            }
            // Called even with no vote, in which case the null vote hides the label and
            // background.
            OnVotesChanged(twitchManager.AdventureVote);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected override void UpdatePosition()
    {
        base.UpdatePosition();
        if (Card is TrialCard)
        {
            // Added after the base positioning, and only for trial cards.
            transform.position += m_trialOffset;
        }
    }

    private void OnVoteStarted(TwitchManager.Vote a_vote)
    {
        // The option for this card is kept until the vote stops.
        m_voteOption = a_vote.Get(Card);
        a_vote.OnVotesChanged += OnVotesChanged;
        OnVotesChanged(a_vote);
    }

    private void OnVoteStopped(TwitchManager.Vote a_vote)
    {
        a_vote.OnVotesChanged -= OnVotesChanged;
        m_voteOption = null;
        OnVotesChanged(null);
    }

    private void OnVotesChanged(TwitchManager.Vote a_vote)
    {
        if (a_vote != null && m_voteOption != null)
        {
            string text;
            int totalCount = a_vote.TotalCount;
            // Example: 2 of 3 votes gives 66.67, floored to 66%. Before any votes, a dash is shown
            // and no division happens.
            if (totalCount > 0)
            {
                int count = m_voteOption.Count;
                text = Mathf.FloorToInt(count / (float)totalCount * 100).ToString() + "%";
            }
            else
            {
                text = "-";
            }

            m_voteLabel.enabled = true;
            m_voteLabel.text = text;
            m_backgroundSprite.enabled = true;
            m_backgroundSprite.UpdateAnchors();
        }
        else
        {
            m_voteLabel.enabled = false;
            m_backgroundSprite.enabled = false;
        }
    }
}
