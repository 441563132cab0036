/*
 * Deals a batch of cards into target containers with staggered animations. The constructor
 * reassigns every card to its target at once and queues one origin record per card. Update then
 * releases queued cards one interval apart, animating each out of its old container and, after an
 * optional pre-deal hook, into its new one. Each arrival removes the card from the in-flight list.
 * When the queue and that list are both empty, any source containers whose repositioning was
 * suspended are repositioned, and only then is Callback invoked and Done set. Update must keep
 * being called until the queue drains.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CardBatchDeal {

    /// <summary>
    /// Called for each card in the constructor when ToContainer is not set.
    /// </summary>
    public delegate CardContainer GetContainerDelegate(Card a_card);
    /// <summary>
    /// Returns the position at which the card is inserted into its target's card list; without it,
    /// cards are appended.
    /// </summary>
    public delegate int GetIndexDelegate(Card a_card, List<Card> a_cards);

    public enum Direction
    {
        FrontToBack = 0,
        /// <summary>
        /// BackToFront enqueues and acquires the last pair first.
        /// </summary>
        BackToFront
    }

    /*
        Container must either have cards already allocated to it or allocate cards to it in order.
    */
    public class Data
    {
        /// <summary>
        /// When non-empty, this list is used as is, and Cards, ToContainer and GetContainer are
        /// ignored.
        /// </summary>
        public List<CardContainerPair> CardContainerPairs = new List<CardContainerPair>();
        public List<Card> Cards = new List<Card>();
        public CardContainer ToContainer = null; //  Container for all cards, Pairs take precidence.  
        public GetContainerDelegate GetContainer = null; //  Call allocate container on cards.
        public float MaxTotalDuration = 0; //  Will clamp total duration to this number, quick functionality, not perfect.
        /// <summary>
        /// Per-card animation length, given to both the out and the in transition.
        /// </summary>
        public float Duration = 0.5f;
        /// <summary>
        /// Seconds between releases. With 0, every due card goes out in a single Update, and source
        /// containers stop repositioning until the batch ends.
        /// </summary>
        public float Interval = 0.1f;
        public float AccelerationRate = 1f; //  Interval is multiplied by this number every deal
        public Direction Direction = Direction.FrontToBack;
        public GetIndexDelegate GetIndex = null;
        /// <summary>
        /// Receives the card, its target and a continuation; no further card is released until the
        /// continuation runs.
        /// </summary>
        public Action<Card, CardContainer, Action<Card>> PreDealAction = null;
        public Action<Card> OnDealAction = null;
        /// <summary>
        /// Fired when the queue empties, which can be before the last card's animation finishes.
        /// </summary>
        public Action<Data> QueueCallback = null;
        /// <summary>
        /// Fired last, after all transitions and any deferred repositions.
        /// </summary>
        public Action<Data> Callback = null;
        public bool Arrange = true;
        /// <summary>
        /// A transition whose Skip is true stops the timer from holding cards back.
        /// </summary>
        public ITransition Transition = null;
        public float StartDelay = 0f;
        public string ContainerArriveEffect = null;
        public string ContainerLeaveEffect = null;
    }

    public class CardContainerPair
    {
        public Card Card;
        public CardContainer ToContainer;
    }

    /// <summary>
    /// Origin of a card, captured before the card is released, so the out transition knows which
    /// container and slot it left.
    /// </summary>
    public class FromData
    {
        public CardContainerPair Pair;
        public CardContainer Container;
        public int Index;
        public float Duration;

        public FromData(CardContainerPair a_pair, float a_duration)
        {
            Pair = a_pair;
            Container = Pair.Card.Container;
            if (Container != null)
            {
                // Index stays 0 when the card had no container.
                Index = Container.Cards.IndexOfRef(Pair.Card);
            }
            Duration = a_duration;
        }
    }

    private Queue<FromData> m_queue = new Queue<FromData>();
    private Data m_data;
    /// <summary>
    /// True from the call to PreDealAction until its continuation runs; while true, no card is
    /// released.
    /// </summary>
    private bool m_pendingPreDealAction = false;
    /// <summary>
    /// Release time of the next card is this value plus m_counter times the current Interval.
    /// </summary>
    private float m_startTime;
    /// <summary>
    /// Counts only cards actually dealt; skipped cards do not advance it.
    /// </summary>
    private int m_counter;
    /// <summary>
    /// Cards whose arrival has started but not yet finished.
    /// </summary>
    private List<Card> m_transitioningCards = new List<Card>();
    /// <summary>
    /// Reference comparer, so each container is tracked once by identity.
    /// </summary>
    private HashSet<CardContainer> m_containersToReposition = new HashSet<CardContainer>(new ObjectUtils.ObjectRefComparer<CardContainer>());
    private bool m_done = false;

    public bool Done
    {
        get { return m_done; }
    }

    public bool QueueEmpty
    {
        get { return m_queue.Count <= 0; }
    }

    private bool QueueReady
    {
        get
        {
            if (m_pendingPreDealAction == true)
            {
                return false;
            }

            if (QueueEmpty == true)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Example: start 10.0, Interval 0.1 and counter 3 give a release at 10.3. Interval is rescaled
    /// after every release, so this uses the latest interval, not a sum of earlier ones.
    /// </summary>
    private bool TimerReady
    {
        get
        {
            if (m_data.Transition != null && m_data.Transition.Skip == true)
            {
                return true;
            }
            else if (Time.time >= (m_startTime + m_counter * m_data.Interval))
            {
                return true;
            }
            return false;
        }
    }

    public CardBatchDeal(Data a_data)
    {
        m_data = a_data;

        List<CardContainerPair> pairs = new List<CardContainerPair>();
        if (m_data.CardContainerPairs.Count > 0)
        {
            pairs = m_data.CardContainerPairs;
        }
        else if (m_data.Cards.Count > 0)
        {
            // The target is ToContainer if set, else the GetContainer result. Every pair must end
            // up with a target, because the acquire step below reads its card list.
            for (int i = 0; i < m_data.Cards.Count; ++i)
            {
                Card card = m_data.Cards[i];
                CardContainer container = m_data.ToContainer;
                if (container == null && m_data.GetContainer != null)
                {
                    container = m_data.GetContainer(card);
                }
                CardContainerPair pair = new CardContainerPair
                {
                    Card = card,
                    ToContainer = container
                };
                pairs.Add(pair);
            }
        }

        // Clamps only when MaxTotalDuration exceeds Duration, so the default 0 turns it off.
        // Example: 10 cards, Interval 0.1, Duration 0.5 and maximum 1.0 give a total of 1.5, so
        // Interval becomes (1.0 - 0.5) / 10 = 0.05. AccelerationRate is not taken into account.
        if (m_data.MaxTotalDuration > m_data.Duration)
        {
            float totalDuration = (pairs.Count*m_data.Interval) + m_data.Duration;
            if (totalDuration > m_data.MaxTotalDuration)
            {
                m_data.Interval = (m_data.MaxTotalDuration - m_data.Duration)/pairs.Count;
            }
        }

        //  Pre-transition.
        m_startTime = Time.time + m_data.StartDelay;
        for (int i = 0; i < pairs.Count; ++i)
        {
            int index = i;
            if (m_data.Direction == Direction.BackToFront)
            {
                index = pairs.Count - 1 - i;
            }

            CardContainerPair pair = pairs[index];
            // Any motion the card already has is cancelled before it is reassigned.
            pair.Card.MotionController.Cancel();
            // Built before ReleaseCard so it still records the card's old container and index.
            FromData fromData = new FromData(pair, m_data.Duration);
            m_queue.Enqueue(fromData);
            if (fromData.Container != null)
            {
                fromData.Container.ReleaseCard(pair.Card);
            }

            int acquireIndex = pair.ToContainer.Cards.Count;
            if (m_data.GetIndex != null)
            {
                acquireIndex = m_data.GetIndex(pair.Card, pair.ToContainer.Cards);
            }
            // Ownership moves here at once, while the visible move happens later in Update, which
            // is why Update checks that the card is still in this target.
            pair.ToContainer.AcquireCard(pair.Card, acquireIndex);
        }

        // With no pairs, completion runs straight away inside the constructor.
        if (m_queue.Count == 0)
        {
            if (m_data.QueueCallback != null)
            {
                m_data.QueueCallback(m_data);
            }
            OnTransitionsComplete();
        }
        else
        {
            // Releases any cards already due; with StartDelay 0 the first card goes out
            // immediately.
            Update();
        }
    }

    public void Update()
    {
        // Stops when the queue is empty, a pre-deal hook is pending, or the next release time has
        // not been reached.
        while (QueueReady == true && TimerReady == true)
        {
            FromData next = m_queue.Dequeue();
            Card card = next.Pair.Card;

            // Check to make sure the card is still contained in the queued container.
            // The container can change, especially with special actions clicked soon after a succesful match.
            // This is because adventure rooms take the match cards and remove them from the main board.
            if (card.Container == next.Pair.ToContainer)
            {
                m_counter++;
                //  Track
                m_transitioningCards.Add(card);

                if (next.Container != null)
                {
                    CardContainer.TransitionOutData transitionOutData = new CardContainer.TransitionOutData
                    {
                        Card = card,
                        TargetContainer = next.Pair.ToContainer,
                        Index = next.Index,
                        Duration = m_data.Duration,
                        ContainerLeaveEffect = m_data.ContainerLeaveEffect,
                        Arrange = m_data.Arrange
                    };

                    // With a zero interval the source would otherwise reposition after every
                    // removal. Repositioning is switched off once per container and restored in
                    // OnTransitionsComplete.
                    if (m_data.Interval == 0f && next.Container.RepositionCardsOnRemove == true && m_containersToReposition.Contains(next.Container) == false)
                    {
                        m_containersToReposition.Add(next.Container);
                        next.Container.RepositionCardsOnRemove = false;
                    }

                    next.Container.TransitionCardOut(transitionOutData);
                }

                if (m_data.PreDealAction != null)
                {
                    m_pendingPreDealAction = true;
                    // The continuation deals the card, and TransitionNextCard clears the pending
                    // flag so that a later Update can continue.
                    m_data.PreDealAction(card, next.Pair.ToContainer, (a_card) => {
                        TransitionNextCard(next);
                    });
                }
                else
                {
                    TransitionNextCard(next);
                }
            }
            else if (QueueEmpty == true)
            {
                // A card that moved elsewhere is skipped; if it was the last queued card, the
                // batch finishes here when nothing is still in flight.
                if (m_data.QueueCallback != null)
                {
                    m_data.QueueCallback(m_data);
                }
                if (m_transitioningCards.Count == 0)
                {
                    OnTransitionsComplete();
                }
            }

            // Applied on every pass, skipped cards included: a rate of 0.5 turns 0.1 into 0.05 and
            // then 0.025.
            m_data.Interval = m_data.Interval * m_data.AccelerationRate;
        }
    }

    /// <summary>
    /// Starts the arrival animation with repositioning disallowed. The arrival reports back through
    /// OnTransitionComplete.
    /// </summary>
    private void TransitionNextCard(FromData a_next)
    {
        CardContainer container = a_next.Pair.ToContainer;
        Card card = a_next.Pair.Card;
        
        // Move the card before animating in case we're animating between two different panels (AttributePanel et al).
        container.ValidateEquippedCard(card);
        
        CardContainer.TransitionInData transitionInData = new CardContainer.TransitionInData
        {
            Card = card,
            Duration = a_next.Duration,
            AllowReposition = false,
            Transition = m_data.Transition,
            FlightPath = CardMotionConfig.GetFlightPath(card.Container, container, -1),
            Callback = OnTransitionComplete,
            ContainerArriveEffect = m_data.ContainerArriveEffect,
            Arrange = m_data.Arrange
        };

        container.TransitionCardIn(transitionInData);

        // Cleared only after the transition starts, so Update may release the next card.
        m_pendingPreDealAction = false;

        if (m_data.OnDealAction != null)
        {
            m_data.OnDealAction(transitionInData.Card);
        }

        // Fires when this was the last queued card, before its animation completes.
        if (QueueEmpty && m_data.QueueCallback != null)
        {
            m_data.QueueCallback(m_data);
        }
    }

    private void OnTransitionComplete(Card a_card, CardContainer a_container)
    {
        m_transitioningCards.RemoveRef(a_card);
        // Both checks are needed, because an empty in-flight list alone may only mean that the
        // next card is not yet due.
        if (m_transitioningCards.Count == 0 && m_queue.Count == 0)
        {
            OnTransitionsComplete();
        }
    }

    private void OnTransitionsComplete()
    {
        if (m_containersToReposition.Count > 0)
        {
            // Restores repositioning and repositions at once with zero timings; each container
            // reports through OnRepositionComplete.
            foreach (CardContainer container in m_containersToReposition)
            {
                container.RepositionCardsOnRemove = true;
                container.RepositionCards(0f, 0f, null, null, () => OnRepositionComplete(container));
            }
        }
        else
        {
            OnRepositionsComplete();
        }
    }

    private void OnRepositionComplete(CardContainer a_container)
    {
        m_containersToReposition.Remove(a_container);

        if (m_containersToReposition.Count == 0)
        {
            OnRepositionsComplete();
        }
    }

    private void OnRepositionsComplete()
    {
        if (m_data.Callback != null)
        {
            m_data.Callback(m_data);
        }
        // Set after Callback, so code inside Callback still sees Done as false.
        m_done = true;
    }
}
