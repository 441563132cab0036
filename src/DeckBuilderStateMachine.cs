/// <summary>
/// State machine for transitioning between states of the deck builder.
/// </summary>
public class DeckBuilderStateMachine : SimpleStateMachine<DeckBuilderState>
{
    /// <summary>
    /// Initialize the deck builder states.
    /// </summary>
    /// <param name="a_deckBuilder">Deck Builder instance.</param>
    public void Init(DeckBuilder a_deckBuilder)
    {
        // pass in deck builder reference
        foreach (DeckBuilderState state in States)
        {
            // Each state receives the same deck builder instance, which it uses to switch states.
            state.Init(a_deckBuilder);
        }
    }
}
