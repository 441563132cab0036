using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// checks whether a card is of a certain type
/// </summary>
[Name("Card Type")]
[Category("Card")]
public class ConditionTaskCardType : ConditionTaskCard
{
    /// <summary>
    /// card type
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<CardType> m_cardType;

    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { return "card is " + (m_cardType == null ? string.Empty : m_cardType.ToString()); } }

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        Card card = Card;
        // A null card fails. m_cardType must be assigned here, though the label tolerates null.
        return card != null && card.CardType == m_cardType.value;
    }

    /// <summary>
    /// called to test whether condition can be met
    /// </summary>
    protected override bool OnCheckPossibility()
    {
        // Always possible, so a card of another type is treated as able to change rather than
        // ruled out.
        return true;
    }
}
