/*
 * Shows a badge with a label on disabled companion cards and keeps it current by subscribing to
 * the card's disabled event in SetCard and unsubscribing in OnFree. The label shows "?" while the
 * disable counter is positive, otherwise the remaining disabled steps.
 */
using UnityEngine;

public class CompanionDisabledCardTemplateComponent : CardTemplateComponent
{
    [SerializeField] private UILabel m_label;
    [SerializeField] private UISprite m_sprite;

    public override void SetCard(Card a_card)
    {
        CompanionCard companionCard = a_card as CompanionCard;
        if (companionCard != null)
        {
            companionCard.OnDisabledUpdated += OnDisabledUpdate;
        }

        // Also runs for a non-companion card, where the null cast result hides the badge.
        this.OnDisabledUpdate(companionCard);
    }

    protected override void OnFree(Card a_card)
    {
        CompanionCard companionCard = a_card as CompanionCard;
        if (companionCard != null)
        {
            companionCard.OnDisabledUpdated -= OnDisabledUpdate;
        }

        this.OnDisabledUpdate(null);
    }

    private void OnDisabledUpdate(CompanionCard a_card)
    {
        string str = string.Empty;

        if (a_card != null)
        {
            // For example a counter of 0 and 3 steps shows "3", while zero or fewer steps leave
            // the text empty and hide both widgets.
            if (a_card.DisabledCounter > 0)
            {
                str = "?";
            }
            else if (a_card.DisabledSteps > 0)
            {
                str = a_card.DisabledSteps.ToString();
            }
        }

        bool result = !string.IsNullOrEmpty(str);

        m_sprite.enabled = result;
        m_label.enabled = result;
        m_label.text = str;
    }
}
