/// <summary>
/// Immutable record of a drawn card, the container it came from and the container actually used.
/// The constructor fixes all three values, and they are only read afterwards.
/// </summary>
public class DrawCardInfo
{
    private Card m_card;
    private CardContainer m_sourceContainer;
    private CardContainer m_usedContainer;

    public DrawCardInfo(Card a_card, CardContainer a_sourceContainer, CardContainer a_usedContainer)
    {
        m_card = a_card;
        m_sourceContainer = a_sourceContainer;
        m_usedContainer = a_usedContainer;
    }

    public Card Card
    {
        get { return m_card; }
    }

    public CardContainer SourceContainer
    {
        get { return m_sourceContainer; }
    }

    public CardContainer UsedContainer
    {
        get { return m_usedContainer; }
    }
}
