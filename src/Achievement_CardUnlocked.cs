/*
 * Unlocks when the card m_card is unlocked. The live unlock event is one trigger. CheckCompletion
 * is the other, searching the profile's saved deck card data, which catches a card unlocked while
 * this achievement was not listening.
 */
using System.Linq;
using UnityEngine;

public class Achievement_CardUnlocked : Achievement
{
    [SerializeField]
    private CardLink m_card;

    public override void Load()
    {
        base.Load();
        CardSetModifierContainer.OnCardUnlocked += OnCardUnlocked;
    }

    public override void Unload()
    {
        CardSetModifierContainer.OnCardUnlocked -= OnCardUnlocked;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        // Matches by card id anywhere in the saved deck card set.
        if (!ProfileManager.Instance.Profile.DeckCardSetData.CardData.Any(c => c.Id == m_card.Id))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private void OnCardUnlocked(Card a_card)
    {
        if (a_card.AssetId != m_card.Id)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
