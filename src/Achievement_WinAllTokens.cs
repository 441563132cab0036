/*
 * Generic progress achievement for winning a token from every card of type T. Each check counts
 * profile token owners whose card is a T, adds one if the current bet is a T, and adds pending
 * tokens whose owner card is a T, then compares the sum with the subclass's target. Checks run
 * only when a token is won from a T card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Achievement_WinAllTokens<T> : Achievement where T : Card
{
    public override bool HasProgress
    {
        get { return true; }
    }

    protected abstract int TargetTokenCount
    {
        get;
    }

    public override void Load()
    {
        base.Load();
        TokenManager.OnTokenWin += OnTokenWin;
    }

    public override void Unload()
    {
        TokenManager.OnTokenWin -= OnTokenWin;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        int tokenCount = 0;

        AssetManager.AssetLibrary<Card> cards = AssetManager.Instance.Cards;
        Fentera.Data.ProfileData profile = ProfileManager.Instance.Profile;
        List<string> tokenOwnerIds = profile.TokenOwners;
        int profileOwnerCount = tokenOwnerIds.Count;
        for (int j = 0; j < profileOwnerCount; j++)
        {
            string tokenOwnerId = tokenOwnerIds[j];
            T tokenOwnerCard = cards.GetById(tokenOwnerId) as T;
            if (tokenOwnerCard != null)
            {
                tokenCount++;
            }
        }

        TokenManager tokenManager = TokenManager.Instance;
        // An active bet on a T card counts as one more token.
        if (tokenManager.HasBet && tokenManager.CurrentBet is T)
        {
            tokenCount++;
        }

        List<Token> pending = tokenManager.Pending;
        int pendingCount = pending.Count;
        for (int j = 0; j < pendingCount; j++)
        {
            Token token = pending[j];
            T tokenOwnerCard = token.Owner.Card as T;
            if (tokenOwnerCard != null)
            {
                tokenCount++;
            }
        }

        int targetCount = TargetTokenCount;
        // E.g. 5 owned, a T bet and 2 pending give 8; against a target of 10 progress is 80.
        Progress = Mathf.FloorToInt((tokenCount / (float)targetCount) * 100);

        if (tokenCount >= targetCount)
        {
            AchievementManager.Instance.UnlockAchievement(this);
        }
    }

    private void OnTokenWin(Card card)
    {
        if (card is T)
        {
            CheckCompletion();
        }
    }
}
