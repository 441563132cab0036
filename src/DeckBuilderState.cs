/*
 * Gives deck-builder states a shared DeckBuilder reference. It also defines the back state, which
 * hides the challenge description, waits for that to finish before transitioning in, and closes
 * the deck builder on entry.
 */
using System.Collections;
using UnityEngine;

public abstract class DeckBuilderState : SimpleState
{
    private DeckBuilder m_deckBuilder;

    public DeckBuilder DeckBuilder { get { return m_deckBuilder; } }

    /// <summary>
    /// Must run before DeckBuilder is read, since the reference is null until then.
    /// </summary>
    public void Init(DeckBuilder a_deckBuilder)
    {
        m_deckBuilder = a_deckBuilder;
    }
}

public class DeckBuilderState_Back : DeckBuilderState
{
    [SerializeField]
    private Transition m_challengeDescriptionTransition;

    protected override void TransitionIn()
    {
        StartCoroutine(DoOnTransitionIn());
    }

    private IEnumerator DoOnTransitionIn()
    {
        m_challengeDescriptionTransition.SetAutoHide(false);
        while (m_challengeDescriptionTransition.IsTransitioning)
        {
            yield return null;
        }

        base.TransitionIn();
    }

    protected override void OnEnter()
    {
        DeckBuilder.Close(true);
        base.OnEnter();
    }
}
