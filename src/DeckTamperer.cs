/*
 * Queues batches of card changes and plays them out one batch at a time. Tamper runs as a
 * coroutine: before each batch the dealer plays an animation, then the batch's cards are dealt
 * into a staging container, paced by timed waits, and finally routed in reverse order to their
 * target containers. The first batch's animation can reparent the changes deck onto the dealer
 * model, so Tamper captures that deck's local transform first and restores it at the end.
 * TamperInstant drains the same queue with no animation, staging or waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckTamperer : MonoBehaviour
{
	/// <summary>
	/// One batch: the cards plus how to route them. GetTargetContainer picks each card's
	/// destination, and the optional GetTargetIndex picks its position. UsedContainers collects
	/// each distinct destination as cards are routed.
	/// </summary>
	public class TamperData
	{
		public delegate CardContainer ContainerDelegate( Card a_card );
		public delegate int IndexDelegate( CardContainer a_container );

		public ContainerDelegate GetTargetContainer;
		public ITransition Transition;
		public IndexDelegate GetTargetIndex;
		/// <summary>
		/// Temporary cards are dealt and then destroyed; in the instant path they are destroyed
		/// without being dealt.
		/// </summary>
		public bool Temporary;
		/// <summary>
		/// Token and shard handling runs only when this is set and StartingCard is not null.
		/// </summary>
		public bool AllowTransfer;
		public EncounterCard StartingCard;
		public List<Card> Cards = new List<Card>();
		public bool Arrange = true;
		/// <summary>
		/// Multiplies the display wait after each card: 0.8 turns 0.2s into 0.16s, then 0.128s.
		/// </summary>
		public float TamperDisplayAcceleration = 1f;
		public List<CardContainer> UsedContainers = new List<CardContainer>();
	}

	public enum TamperType
	{
		FirstDealSequence,
		DungeonDeal,
		Default,
	}

	[SerializeField]
	private CardContainer m_deckChangesDeck;
	[SerializeField]
	private CardContainer m_deckChangesContainer;

	private bool m_allowTransfer;

	public CardContainer DeckChangesDeck { get { return m_deckChangesDeck; } }

	private Queue<TamperData> m_tamperQueue = new Queue<TamperData>();

	/// <summary>
	/// Batches wait here until Tamper or TamperInstant drains them in first-in, first-out order.
	/// </summary>
	public void EnqueueTamperData( TamperData a_tamperData )
	{
		m_tamperQueue.Enqueue( a_tamperData );
	}

	public IEnumerator Tamper( bool a_waitOnEndAnimation, TamperType a_tamperType = TamperType.Default, Action a_callback = null )
	{
		// Captured before any animation event reparents the deck.
		Transform changesDeckTransform = m_deckChangesDeck.transform;
		Transform changesDeckParent = changesDeckTransform.parent;
		Vector3 changesDeckPosition = changesDeckTransform.localPosition;
		Quaternion changesDeckRotation = changesDeckTransform.localRotation;
		Vector3 changesDeckScale = changesDeckTransform.localScale;

		Dealer.Animation dealerAnim = GetStartDealAnimation( a_tamperType );
		// The attach handler is registered only for the first batch's animation.
		var onDealerAnim = new AnimatorEvents.AnimationEventDelegate( OnDealerDeckChangesStartEvent );

		while ( m_tamperQueue.Count > 0 )
		{
			// A dealer animation plays before every batch, including the first.
			yield return StartCoroutine( Dealer.Instance.PlayAnimationAndWait( dealerAnim, onDealerAnim ) );
			TamperData tamperData = m_tamperQueue.Dequeue();
			yield return StartCoroutine( ApplyAlteration( tamperData ) );
			// Later batches play DeckChangesNext with no event handler, since the deck is already
			// attached.
			dealerAnim = Dealer.Animation.DeckChangesNext;
			onDealerAnim = null;
		}

		// With an empty queue, no start animation plays but the end animation still does.
		Dealer.Animation animation = GetEndDealAnimation( a_tamperType );
		if ( a_waitOnEndAnimation )
		{
			yield return StartCoroutine( Dealer.Instance.PlayAnimationAndWait( animation ) );
		}
		else
		{
			// Without waiting, the transform restore and the callback run while the end animation
			// is still playing.
			Dealer.Instance.PlayAnimation( animation );
		}

		changesDeckTransform.parent = changesDeckParent;
		changesDeckTransform.localPosition = changesDeckPosition;
		changesDeckTransform.localRotation = changesDeckRotation;
		changesDeckTransform.localScale = changesDeckScale;

		if ( a_callback != null )
		{
			a_callback();
		}
	}

	/// <summary>
	/// Applies every queued batch synchronously, with no dealer animations and zero-duration deals.
	/// </summary>
	public void TamperInstant()
	{
		while ( m_tamperQueue.Count > 0 )
		{
			TamperData tamperData = m_tamperQueue.Dequeue();
			ApplyAlterationInstant( tamperData );
		}
	}

	private Dealer.Animation GetStartDealAnimation( TamperType a_tamperType )
	{
		switch ( a_tamperType )
		{
			case TamperType.FirstDealSequence:
				return Dealer.Animation.DealTamper;
			default:
				return Dealer.Animation.DeckChangesStart;
		}
	}

	private Dealer.Animation GetEndDealAnimation( TamperType a_tamperType )
	{
		switch ( a_tamperType )
		{
			case TamperType.FirstDealSequence:
				return Dealer.Animation.DealTamperEnd;
			case TamperType.DungeonDeal:
				return Dealer.Animation.DeckChangesEnd;
			default:
				return Dealer.Animation.DeckChangesEndToIdle;
		}
	}

	/// <summary>
	/// Works in two phases: it shows each card in the staging container, then moves the cards on to
	/// their targets.
	/// </summary>
	private IEnumerator ApplyAlteration( TamperData a_tamperData )
	{
		float initialInterval = 0.2f;
		float interval = initialInterval;
		float totalIntervalTime = 1.4f;
		// A copy keeps the iteration stable if Cards changes while this coroutine is suspended.
		var alteration = new List<Card>( a_tamperData.Cards );

		// Caps the total display wait near 1.4s: 10 cards need 10 × 0.2 = 2s, so interval becomes
		// 0.14s.
		if ( alteration.Count * interval > totalIntervalTime )
		{
			interval = totalIntervalTime / (float) alteration.Count;
		}

		if ( alteration.Count > 0 )
		{
			HandLayout handLayout = m_deckChangesContainer.Layout as HandLayout;
			if ( handLayout != null )
			{
				// 4 cards set the offset to -3.
				handLayout.StartingOffset = -alteration.Count + 1;
			}

			foreach ( var card in alteration )
			{
				// Before dealing, hides the token or shard on a card whose appearance the current
				// encounter card inherits.
				if ( a_tamperData.AllowTransfer && a_tamperData.StartingCard != null )
				{
					EncounterCard targetCard = card as EncounterCard;
					if ( targetCard != null && targetCard.GetTokenAppearance() != null && Encounter.Instance.EncounterCard.InheritsAppearanceFrom( targetCard ) )
					{
						targetCard.HideToken = true;
					}
					else if ( targetCard != null && targetCard.GetShardAppearance() != null && Encounter.Instance.EncounterCard.InheritsShardAppearanceFrom( targetCard ) )
					{
						targetCard.HideShard = true;
					}
				}

				Card.Deal( card, m_deckChangesContainer );

				if ( a_tamperData.AllowTransfer && a_tamperData.StartingCard != null )
				{
					EncounterCard encounterCard = card as EncounterCard;
					if ( encounterCard != null && !string.IsNullOrEmpty( encounterCard.TokenAppearanceOwner ) && a_tamperData.StartingCard.InheritsAppearanceFrom( encounterCard ) )
					{
						// The transfer waits until the staging container has stopped moving.
						while ( m_deckChangesContainer.IsTransitioning() )
						{
							yield return null;
						}
						yield return StartCoroutine( TokenManager.Instance.TransferTokens( a_tamperData.StartingCard, encounterCard ) );
						// Resets the pacing, undoing any acceleration built up so far.
						interval = initialInterval;
					}
					else if ( encounterCard != null && !string.IsNullOrEmpty( encounterCard.ShardAppearanceOwner ) && a_tamperData.StartingCard.InheritsShardAppearanceFrom( encounterCard ) )
					{
						while ( m_deckChangesContainer.IsTransitioning() )
						{
							yield return null;
						}
						yield return StartCoroutine( ShardManager.Instance.TransferShard( a_tamperData.StartingCard, encounterCard, "shards_transfer_tamper" ) );
						interval = initialInterval;
					}
				}

				// A skipped transition removes every wait in this method.
				if ( a_tamperData.Transition == null || !a_tamperData.Transition.Skip )
				{
					yield return new WaitForSeconds( interval );
					interval *= a_tamperData.TamperDisplayAcceleration;
				}
			}

			if ( a_tamperData.Transition == null || !a_tamperData.Transition.Skip )
			{
				// Holds the full batch on screen for one second before routing.
				yield return new WaitForSeconds( 1f );
			}
		}

		int count = alteration.Count - 1;
		// Routes back to front, so the last card shown is the first moved.
		for ( int i = count; i >= 0; --i )
		{
			Card card = alteration[i];
			CardContainer targetContainer = a_tamperData.GetTargetContainer( card );
			if ( !a_tamperData.UsedContainers.Contains( targetContainer ) )
			{
				a_tamperData.UsedContainers.Add( targetContainer );
			}

			// Defaults to the end of the target container unless GetTargetIndex is given.
			int index = targetContainer.Cards.Count;
			if ( a_tamperData.GetTargetIndex != null )
			{
				index = a_tamperData.GetTargetIndex( targetContainer );
			}

			var dealData = new Card.DealData
			{
				Card = card,
				ToContainer = targetContainer,
				Index = index,
				Transition = a_tamperData.Transition,
				Arrange = a_tamperData.Arrange,
			};
			Card.Deal( dealData );

			if ( ( a_tamperData.Transition == null || !a_tamperData.Transition.Skip ) )
			{
				// One frame passes between routed cards unless the transition is skipped.
				yield return null;
			}

			if ( a_tamperData.Temporary )
			{
				// A temporary card is removed immediately after being dealt, then destroyed.
				targetContainer.RemoveCard( card, 0f );
				UnityEngine.Object.Destroy( card.gameObject );
			}
		}
	}

	/// <summary>
	/// Unlike ApplyAlteration, this passes no Transition and does no token or shard transfer.
	/// Temporary cards never reach a container, so they add nothing to UsedContainers.
	/// </summary>
	private void ApplyAlterationInstant( TamperData a_tamperData )
	{
		var alteration = new List<Card>( a_tamperData.Cards );
		for ( int i = alteration.Count - 1; i >= 0; --i )
		{
			Card card = alteration[i];

			if ( a_tamperData.Temporary )
			{
				UnityEngine.Object.Destroy( card.gameObject );
			}
			else
			{
				CardContainer targetContainer = a_tamperData.GetTargetContainer( card );
				if ( !a_tamperData.UsedContainers.Contains( targetContainer ) )
				{
					a_tamperData.UsedContainers.Add( targetContainer );
				}

				int index = targetContainer.Cards.Count;
				if ( a_tamperData.GetTargetIndex != null )
				{
					index = a_tamperData.GetTargetIndex( targetContainer );
				}

				var dealData = new Card.DealData
				{
					Card = card,
					ToContainer = targetContainer,
					Index = index,
					Arrange = a_tamperData.Arrange,
					Duration = 0f,
				};
				Card.Deal( dealData );
			}
		}
	}

	/// <summary>
	/// Only the "attach" parameter is handled: it moves the changes deck onto the dealer's "Prop1"
	/// node at zero offset and rotation. Other values are ignored.
	/// </summary>
	private void OnDealerDeckChangesStartEvent( AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent )
	{
		string intParameter = a_animationEvent.stringParameter;
		switch ( intParameter )
		{
			case "attach":
				m_deckChangesDeck.transform.parent = Dealer.Instance.Model.FindAttachNode( "Prop1" );
				m_deckChangesDeck.transform.localPosition = Vector3.zero;
				m_deckChangesDeck.transform.localRotation = Quaternion.identity;
				break;
		}
	}
}
