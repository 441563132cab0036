/*
 * Lists every challenge card asset as a debug entry, but only while the active game state is the
 * challenge map. Choosing one creates a card instance in the map's challenge-card container and
 * opens the deckbuilder with it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Fentera;

public static class DebugMenu_Challenges
{
    private const string k_category = "Challenges";
    
    #region Challenge Cards

    [DynamicDebugMethodSupplier(k_category)]
    public static List<DynamicDebugMethod> GetChallenges()
    {
        var debugChallenges = new List<DynamicDebugMethod>();

        if (AssetManager.Instance != null && Game.Instance.ActiveGameState is GameState_ChallengeMap)
        {
            foreach(var card in AssetManager.Instance.Cards.Assets.OfType<ChallengeCard>())
            {
                debugChallenges.Add(new DynamicDebugMethod(() => OnChallengeCardSelected(card), card.CardData.Id, "Activates challenge " + card.CardData.Id));
            }
        }

        return debugChallenges;
    }

    private static void OnChallengeCardSelected(ChallengeCard a_challengeCard)
    {
        // Each selection creates a new card instance rather than passing the asset itself.
        ChallengeMap.Instance.OpenDeckbuilder(Card.Create(a_challengeCard, ChallengeMap.Instance.ChallengeCardContainer, true, null) as ChallengeCard);
    }

    #endregion
}
