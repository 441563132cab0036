/*
 * Unlocks once the configured card's token is won. The completion check looks for the card's id
 * among the profile's token owners, while a live win is matched by asset guid and unlocks at once.
 */
using System;
using UnityEngine;

public class Achievement_WinToken : Achievement
{
    [SerializeField] private CardLink m_card = null;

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
        Fentera.Data.ProfileData profile = ProfileManager.Instance.Profile;
        if (profile.TokenOwners.Contains(m_card.Id))
        {
            AchievementManager.Instance.UnlockAchievement(this);
        }
    }

    private void OnTokenWin(Card card)
    {
        if (card.AssetGuid == m_card.AssetGuid)
        {
            AchievementManager.Instance.UnlockAchievement(this);
        }
    }
}
