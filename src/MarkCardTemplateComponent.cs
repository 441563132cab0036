/*
 * Shows a card's mark material on a mesh renderer, hiding the renderer when there is none, and
 * refreshes whenever the card raises its mark event. A card with a companion requirement instead
 * takes the encounter chain mark of the first required companion prefab.
 */
using UnityEngine;

public class MarkCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private MeshRenderer m_meshRenderer;

    public override void SetCard(Card a_card)
    {
        this.OnMarkSet(a_card);
        a_card.OnMarkSet += OnMarkSet;
    }

    protected override void OnFree(Card a_card)
    {
        a_card.OnMarkSet -= OnMarkSet;
    }

    private void OnMarkSet(Card a_card)
    {
        Material material = null;
        if (a_card.CompanionCardRequirement != null)
        {
            CompanionCard companionCard = a_card.CompanionCardRequirement.CompanionCardPrefabs[0].Resolve() as CompanionCard;
            CardMark cardMark = companionCard.EncounterChainMark.Resolve();
            if (cardMark != null)
            {
                material = cardMark.Material;
            }
        }
        else if (a_card.Mark != null)
        {
            material = a_card.Mark.Material;
        }

        m_meshRenderer.material = material;
        m_meshRenderer.enabled = material != null;
    }
}
