//------------------------------------------------------------------------

using NodeCanvas.Framework;

// An action task whose agent is a card (through a CardLink): the twin of ConditionTaskCard.
public abstract class ActionTaskCard : ActionTask<CardLink>
{
    public Card Card
    {
        get
        {
            CardLink cardLink = agentObject;
            // Null when no CardLink is attached; otherwise whatever Resolve returns.
            return cardLink == null ? null : cardLink.Resolve();
        }
    }
}
//------------------------------------------------------------------------
