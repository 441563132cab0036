/*
 * Trait table that shows the current challenge's card, or nothing when there is no challenge.
 * While enabled, it highlights the icons matching the build card that the active deck builder mode
 * reports as hovered.
 */
using UnityEngine;

public class UIChallengeDeckBuilderTraitTable : UICardTraitTable
{
    private void OnEnable()
    {
        var challenge = Challenge.Instance;
        if (challenge != null)
        {
            Set(challenge.Card);
        }
        else
        {
            Set(null);
        }

        RegisterEvents();
    }


    private void OnDisable()
    {
        DeregisterEvents();
    }


    private void RegisterEvents()
    {
        // Removing the handler first keeps repeated enables from subscribing it twice.
        DeregisterEvents();

        if (DeckBuilder.Instance != null)
        {
            DeckBuilder.Instance.OnActiveModeBuildCardHoveredEvent += OnBuildCardHovered;
        }
    }


    private void DeregisterEvents()
    {
        if (DeckBuilder.Instance != null)
        {
            DeckBuilder.Instance.OnActiveModeBuildCardHoveredEvent -= OnBuildCardHovered;
        }
    }


    private void OnBuildCardHovered(Card a_card)
    {
        // Every highlight is cleared first, so a null card leaves nothing lit.
        for (int i = 0; i < Icons.Count; i++)
        {
            Icons[i].Highlight(false);
        }

        if (a_card != null)
        {
            var toHighlight = GetMatchingIcons(a_card);
            foreach (var icon in toHighlight)
            {
                icon.Highlight(true);
            }
        }
    }
}
