using Fentera.Particles;
using System.Collections.Generic;
using UnityEngine;

public class CardParticleContainerController : MonoBehaviour
{
	/// <summary>
	/// The particle is passed by ref so handlers can edit it. Add writes the result back into the
	/// world's particle slot.
	/// </summary>
	public delegate void ParticleCardDelegate(ref CardParticle a_particle, Card a_card);
	
	/// <summary>
	/// These are called when a card is inserted/removed, since the Start() method of the 
	/// ParticleCardController needs to let the CardContainerController Start() first.
	/// </summary>
	public CardContainer.CardDelegate	OnCardTransitionIn	= null;
	public CardContainer.CardDelegate	OnCardRemovedEvent	= null;
	public ParticleCardDelegate			OnCardAddedEvent	= null;

	[SerializeField]
	private CardContainer			m_container					= null;
	[SerializeField]
	private CardParticleWorld		m_cardParticleWorld			= null;

	public CardContainer Container { get { return m_container; } }
	public CardParticleWorld CardParticleWorld { get { return m_cardParticleWorld; } }

	private List<Card>				m_cards						= new List<Card>();
	public List<Card> Cards { get { return m_cards; }}

	protected virtual void Awake()
	{
		if ( Container != null )
		{
            Container.CardTransitionInEvent += HandleCardTransitionIn;
        }
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Unsubscribes so the container stops calling into a destroyed controller.
	/// </summary>
	private void OnDestroy()
	{
        if ( Container != null )
        {
            Container.CardTransitionInEvent -= HandleCardTransitionIn;
        }
    }

	protected virtual void Update()
	{
		// Card i follows particle i, so m_cards and the world's particles must stay in the same
		// order and count.
		for ( int i = 0; i < m_cards.Count; ++i )
		{
			if ( m_cards[i] == null )
			{
				Debug.LogException(new System.Exception("CardParticleContainerController.Update(" + Time.frameCount + ") null card in " + this.name + ") removing it."));
				m_cards.RemoveAt(i);
				// Steps back so the element that shifted into slot i is checked too.
				--i;
				continue;
			}

			Transform trans 		= m_cards[i].transform;
			trans.position 			= m_cardParticleWorld.Particles[i].Position;
			trans.rotation 			= m_cardParticleWorld.Particles[i].Rotation;
		}
	}

	/// <summary>
	/// Called whenever a card is moved into this container.
	/// </summary>
	protected virtual void HandleCardTransitionIn( Card a_card )
	{
		if ( OnCardTransitionIn != null )
		{
			OnCardTransitionIn( a_card );
		}
	}

	/// <summary>
	/// Removes card from one CardParticleContainerController and adds it to a different one.
	/// </summary>
	public static void Transfer(Card a_card, CardParticleContainerController a_from, CardParticleContainerController a_to)
	{
		// The order matters. The card is released from its container before its particle is
		// removed, then appended at the end of the target container before its particle is added.
		a_card.Container.ReleaseCard(a_card);								//Detaches card from its current container's particle system.
		CardParticle oldParticle = a_from.RemoveCard(a_card);				//Removes card/particle from the previous container.

		a_to.Container.AcquireCard(a_card, a_to.Container.Cards.Count);		//Attaches the card to this container's particle system.
		CardParticle newParticle = a_to.Add(a_card);						//Adds card/particle to the new container.

		// The new particle takes the old velocity so the card keeps its momentum across the move.
		newParticle.Velocity = oldParticle.Velocity;
	}

	public CardParticle Add(Card a_card)
	{
		m_cards.Add(a_card);
		m_cardParticleWorld.AddParticle();

		CardParticle particle = m_cardParticleWorld.Particles[m_cards.Count - 1];
		OnCardAdded(ref particle, a_card);
		m_cardParticleWorld.Particles[m_cards.Count - 1] = particle;

		return particle;
	}

	protected virtual void OnCardAdded(ref CardParticle a_particle, Card a_card)
	{
		if (OnCardAddedEvent != null)
		{
			OnCardAddedEvent(ref a_particle, a_card);
		}
	}

	public CardParticle RemoveCard(Card a_card)
	{
		CardParticle particle = m_cardParticleWorld.RemoveParticle();
		m_cards.RemoveRef(a_card);
		OnCardRemoved(a_card);

		return particle;
	}

	protected virtual void OnCardRemoved(Card a_card)
	{
		if (OnCardRemovedEvent != null)
		{
			OnCardRemovedEvent(a_card);
		}
	}
	
	public virtual void PulseSpeed()
	{
	}

	public virtual void PulseSize()
	{
	}
}
