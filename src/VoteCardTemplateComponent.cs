/*
 * Shows what percentage of a Twitch chance vote went to this card while the vote includes it.
 * SetCard hooks the manager's vote start and stop events and joins a vote that is already running.
 * OnVoteStarted keeps a vote only if it has an option for this card, then follows that vote's
 * count changes. OnFree and OnVoteStopped unhook and hide the label.
 */
using System;
using UnityEngine;

public class VoteCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private UILabel m_label = null;

	private Card m_card;

	private TwitchManager.Vote m_vote;

	private TwitchManager.VoteOption m_voteOption;

	public override void SetCard(Card a_card)
	{
		m_card = a_card;
		TwitchManager instance = TwitchManager.Instance;
		if ((bool)instance)
		{
			instance.OnChanceVoteStarted = (TwitchManager.VoteDelegate)Delegate.Combine(instance.OnChanceVoteStarted, new TwitchManager.VoteDelegate(OnVoteStarted));
			instance.OnChanceVoteStopped = (TwitchManager.VoteDelegate)Delegate.Combine(instance.OnChanceVoteStopped, new TwitchManager.VoteDelegate(OnVoteStopped));
			if (instance.ChanceVote != null)
			{
				OnVoteStarted(instance.ChanceVote);
			}
		}
		// Shows the label when a running vote has an option for this card; otherwise hides it.
		SetState(m_vote != null && m_voteOption != null);
	}

	protected override void OnFree(Card a_card)
	{
		TwitchManager instance = TwitchManager.Instance;
		if ((bool)instance)
		{
			// Delegates compare by method and target, so removing a new delegate for the same
			// handler removes the earlier subscription.
			instance.OnChanceVoteStarted = (TwitchManager.VoteDelegate)Delegate.Remove(instance.OnChanceVoteStarted, new TwitchManager.VoteDelegate(OnVoteStarted));
			instance.OnChanceVoteStopped = (TwitchManager.VoteDelegate)Delegate.Remove(instance.OnChanceVoteStopped, new TwitchManager.VoteDelegate(OnVoteStopped));
		}
		if (m_vote != null)
		{
			m_vote.OnVotesChanged = (TwitchManager.VoteDelegate)Delegate.Remove(m_vote.OnVotesChanged, new TwitchManager.VoteDelegate(OnVotesChanged));
			m_vote = null;
			m_voteOption = null;
		}
		m_card = null;
		SetState(false);
	}

	private void OnVoteStarted(TwitchManager.Vote a_vote)
	{
		m_voteOption = a_vote.Get(m_card);
		if (m_voteOption != null)
		{
			m_vote = a_vote;
			m_vote.OnVotesChanged = (TwitchManager.VoteDelegate)Delegate.Combine(m_vote.OnVotesChanged, new TwitchManager.VoteDelegate(OnVotesChanged));
			OnVotesChanged(m_vote);
		}
	}

	private void OnVoteStopped(TwitchManager.Vote a_vote)
	{
		// Only the vote this card joined is dropped; when another vote stops, the label stays as
		// it is.
		if (!(a_vote != m_vote))
		{
			m_vote.OnVotesChanged = (TwitchManager.VoteDelegate)Delegate.Remove(m_vote.OnVotesChanged, new TwitchManager.VoteDelegate(OnVotesChanged));
			m_vote = null;
			m_voteOption = null;
			SetState(false);
		}
	}

	private void OnVotesChanged(TwitchManager.Vote a_vote)
	{
		if (!(a_vote != m_vote))
		{
			string text = null;
			int totalCount = a_vote.TotalCount;
			if (totalCount > 0)
			{
				int count = m_voteOption.Count;
				// The percentage rounds down: 2 of 3 votes gives 66%. With no votes yet, the text
				// stays null and the label is hidden, which also avoids dividing by zero.
				text = Mathf.FloorToInt((float)count / (float)totalCount * 100f) + "%";
			}
			m_label.text = text;
			SetState(!string.IsNullOrEmpty(text));
		}
	}

	private void SetState(bool a_show)
	{
		m_label.enabled = a_show;
	}
}
