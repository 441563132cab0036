/*
 * Runs the end-of-table discard, gathering the map's cards, the stat hand, campfire, several decks
 * and the player's equipped cards into an orbiting particle swarm, then pulling them out through a
 * collider into a second point-force swarm where they are destroyed. Execute suppresses events and
 * waits for the player counter to return, then DiscardMap sends the map layout into the orbit
 * container and starts DiscardTable as a coroutine. DiscardTable first runs a staged chain of
 * callbacks that unequips modifiers, utilities, equipment, companion and trials one at a time,
 * then deals all gathered cards in. m_totalCards, m_canExit and m_swarmAudioCard are shared
 * between the coroutine and the controller and physics callbacks, and the caller's callback runs
 * only after the orbit container has emptied.
 */
using Fentera;
using Action = System.Action;
using Fentera.Particles;
using Fentera.Particles.Forces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class CardTableDiscard : MonoBehaviour
{
    /// <summary>
    /// Orbit swarm that receives the discarded cards; its force and the tweens in m_orbitProperties
    /// shape the swarm while cards are dealt in.
    /// </summary>
    [SerializeField] private CardParticleContainerController m_orbitController;
    [SerializeField] private CardParticleOrbitForce m_orbitForce;
    [SerializeField] private CardParticleOrbitForce.OrbitPropertyTween[] m_orbitProperties;

    /// <summary>
    /// Second swarm for cards that touch m_collider once m_canExit is set; all its cards are
    /// destroyed at the end of DiscardTable.
    /// </summary>
    [SerializeField] private CardParticleContainerController m_pointController;
    [SerializeField] private CardParticlePointForce m_pointForce;

    /// <summary>
    /// Enabled at the start of Execute and disabled once the orbit container has been empty for
    /// half a second.
    /// </summary>
    [SerializeField] private Collider m_collider;

    /// <summary>
    /// Set only after the deal finishes plus 0.5 seconds, so OnTriggerEnter ignores contacts while
    /// cards are still flying in.
    /// </summary>
    private bool m_canExit;
    /// <summary>
    /// Number of orbit cards that get a loop sound in AddLoops, chosen by StartSwarmAudio from
    /// m_totalCards.
    /// </summary>
    private int m_numAudioTriggers;
    /// <summary>
    /// Reset in Execute, then summed from the map slots in DiscardMap and from the gathered cards
    /// in DiscardTable.
    /// </summary>
    private int m_totalCards;
    private string m_swarmAudio;
    /// <summary>
    /// Orbit card carrying the swarm start and stop sound; null means the next card entering the
    /// orbit starts it.
    /// </summary>
    private Card m_swarmAudioCard;

    /// <summary>
    /// Polled each frame by BeginStagedDiscard and cleared by StagedDiscardComplete at the end of
    /// the callback chain.
    /// </summary>
    private bool m_stagedDiscard;
    /// <summary>
    /// Created fresh by BeginStagedDiscard, so that must run before DiscardTable appends hand and
    /// deck cards.
    /// </summary>
    private List<Card> m_cardsToDiscard;
    private List<Card> m_audioTriggerCards = new List<Card>();


    //Audio
    [Header("Audio")]
    [SerializeField] private string m_soundPrefix = "swarm";
    /// <summary>
    /// Size thresholds for StartSwarmAudio: counts up to m_smallSize use the small set, counts
    /// below m_mediumSize the medium set, anything else the large set.
    /// </summary>
    [SerializeField] private int m_smallSize = 10;
    [SerializeField] private int m_smallSizeTriggers = 3;
    [SerializeField] private int m_mediumSize = 25;
    [SerializeField] private int m_mediumSizeTriggers = 5;
    [SerializeField] private int m_largeSizeTriggers = 8;


    /// <summary>
    /// Registers each force with its controller's particle world and hooks the controller events
    /// once; only the orbit controller reports removals, which is where card audio stops.
    /// </summary>
    private void Start()
    {
        m_orbitController.CardParticleWorld.Add(m_orbitForce);
        m_orbitController.OnCardTransitionIn += OnOrbitCardTransitionIn;
        m_orbitController.OnCardAddedEvent += OnCardAddedToController;
        m_orbitController.OnCardRemovedEvent += OnCardRemovedFromOrbit;

        m_pointController.CardParticleWorld.Add(m_pointForce);
        m_pointController.OnCardTransitionIn += OnPointCardTransitionIn;
        m_pointController.OnCardAddedEvent += OnCardAddedToController;
    }

    /// <summary>
    /// Resets per-run state so a repeated call starts with no swarm sound card, a zero card count
    /// and exits blocked.
    /// </summary>
    public void Execute(Action a_callback)
    {
        m_canExit = false;
        m_collider.enabled = true;

        m_swarmAudioCard = null;
        m_totalCards = 0;


        // Make sure the event system does not get sent events we don't want it to. We will turn this
        // back on when the animation is complete
        // Turn on silent first so that the EventManager does not send meta events that could cause
        // it to restart the VFX again 
        EventManager.SuppressEvents(EventManager.EventSuppressionMode.Silent);
        EventManager.SuppressEvents(EventManager.EventSuppressionMode.AllButMeta);

        // No card moves until the player counter has been returned to the map.
        Map.Instance.ReturnPlayerCounter(() =>
        {
            DiscardMap(a_callback);
        });   
    }

    private void DiscardMap(Action a_callback)
    {
        m_orbitController.CardParticleWorld.RespawnAllParticles();

        m_pointController.CardParticleWorld.RespawnAllParticles();


        // Targeting the orbit container with Arrange false sends map cards straight into the swarm
        // instead of laying them out.
        MapDiscard.DiscardData data = new MapDiscard.DiscardData() { Container = m_orbitController.Container, Arrange = false } ;

        Map map = Map.Instance;
        // Counted before the layout is discarded, while the slots still hold their cards.
        for (int i = 0; i < map.MapLayout.Slots.Count; i++)
        {
            MapLayoutSlot slot = map.MapLayout.Slots[i];
            m_totalCards += slot.Cards.Count;
        }
        
        // clear discard piles so player hand is animated onto empty discard piles
        foreach( CardContainer conainter in DeckManager.Instance.DiscardDecks ) 
        {
            conainter.Clear();
        }
        
        // DiscardTable starts only from this completion callback, after the map cards have been
        // sent to the orbit container.
        Map.Instance.DiscardMapLayout(data, () =>
        {
            StartCoroutine(DiscardTable(a_callback));
        });   
    }

    private IEnumerator DiscardTable(Action a_callback)
    {
        DeckManager deckManager = DeckManager.Instance;

        // Waits until the staged chain has unequipped modifiers, utilities, equipment, companion
        // and trials; that chain also recreates m_cardsToDiscard.
        yield return StartCoroutine(BeginStagedDiscard());

        //Add Cards To Discard Array.
        List<Card> statCards = deckManager.StatHand.Container.Cards;
        // Stat hand, hidden stat hand and campfire cards are each told to discard before joining
        // the list; null slots are skipped.
        for (int i = statCards.Count - 1; i >= 0; i--)
        {
            Card statCard = statCards[i];
            if (statCard != null)
            {
                statCard.TriggerDiscard();
                m_cardsToDiscard.Add(statCard);
            }
        }

        List<Card> offscreenStatCards = deckManager.StatHand.HiddenContainer.Cards;
        for (int i = offscreenStatCards.Count -1; i >= 0; i--)
        {
            Card statCard = offscreenStatCards[i];
            if (statCard != null)
            {
                statCard.TriggerDiscard();
                m_cardsToDiscard.Add(statCard);
            }
        }

        List<Card> campfireCards = deckManager.CampfireDeck.Cards;
        for (int i = campfireCards.Count - 1; i >= 0; i--)
        {
            Card campCard = campfireCards[i];
            if (campCard != null)
            {
                campCard.TriggerDiscard();
                m_cardsToDiscard.Add(campCard);
            }
        }


        // Deck cards are added without TriggerDiscard, and null entries are skipped.
        GetCardsForReset(deckManager.EquipmentDeck.Cards, m_cardsToDiscard);
        GetCardsForReset(deckManager.CompanionDeck.Cards, m_cardsToDiscard);
        GetCardsForReset(deckManager.EncounterDeck.Cards, m_cardsToDiscard);
        GetCardsForReset(deckManager.TrialDeck.Cards, m_cardsToDiscard);

        m_orbitController.Container.TriggerEffect("discard_torus_start");
        // All gathered cards are dealt into the orbit container within at most one second in
        // total, unarranged.
        CardBatchDeal.Data batchData = new CardBatchDeal.Data() { Cards = m_cardsToDiscard, ToContainer = m_orbitController.Container, MaxTotalDuration = 1, Arrange = false };
        // m_totalCards now holds the map cards plus every gathered card.
        m_totalCards += m_cardsToDiscard.Count;
        CardBatchDeal deal = Card.Deal(batchData);
        // Picks loop-sound cards from whatever is already in the orbit container, using the
        // trigger count StartSwarmAudio last chose.
        AddLoops();



        // Each configured tween animates one orbit force property from its start value to its end
        // value over its own duration.
        foreach (CardParticleOrbitForce.OrbitPropertyTween tween in m_orbitProperties)
        {
            CardParticleOrbitForce.TweenProperty(m_orbitForce, tween.Property, tween.StartValue, tween.EndValue, tween.Duration, tween.Ease);
        }

        while (!deal.Done)
        {
            yield return null;
        }

        // Half-second pause after the deal before OnTriggerEnter may pull cards out of the orbit.
        yield return new WaitForSeconds(0.5f);

        m_canExit = true;

        // Cards leave the orbit when OnTriggerEnter transfers them to the point swarm; the
        // coroutine waits frame by frame until none remain.
        while (m_orbitController.Container.Cards.Count > 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        m_collider.enabled = false;

        m_orbitController.Container.TriggerEffect("discard_torus_stop");

        CardContainer pointContainer = m_pointController.Container;
        // Walks backwards because each card is removed from the container inside the loop; every
        // point-swarm card is released and its GameObject destroyed.
        for (int i = pointContainer.Cards.Count - 1; i >= 0; i--)
        {
            var card = pointContainer.Cards[i];
            m_pointController.RemoveCard(card);
            pointContainer.ReleaseCard(card);
            Destroy(card.gameObject);
        }

        // Make sure the event system does not get sent events we don't want it to
        EventManager.UnsuppressEvents(EventManager.EventSuppressionMode.Silent);
        EventManager.UnsuppressEvents(EventManager.EventSuppressionMode.AllButMeta);

        m_cardsToDiscard.Clear();
        a_callback();
    }


    /// <summary>
    /// Appends the non-null cards of a_cards to a_targetList, walking from the end so they are
    /// added in reverse order.
    /// </summary>
    private void GetCardsForReset(List<Card> a_cards, List<Card> a_targetList)
    {
        for (int i = a_cards.Count - 1; i >= 0; i--)
        {
            Card card = a_cards[i];
            if (card != null)
            {
                a_targetList.Add(card);
            }
        }
    }

    /// <summary>
    /// Each card arriving in the orbit joins the controller; the first one since m_swarmAudioCard
    /// was cleared starts the swarm sound.
    /// </summary>
    private void OnOrbitCardTransitionIn(Card a_card)
    {
        m_orbitController.Add(a_card);

        if (m_swarmAudioCard == null)
        {
            StartSwarmAudio(a_card);
        }
    }

    private void OnPointCardTransitionIn(Card a_card)
    {
        m_pointController.Add(a_card);
    }

    /// <summary>
    /// Shared by both controllers: seeds the new particle from the card's current transform so it
    /// starts where the card is shown.
    /// </summary>
    private void OnCardAddedToController(ref CardParticle a_particle, Card a_card)
    {
        a_particle.Position = a_card.transform.position;
        a_particle.Rotation = a_card.transform.rotation;
    }

    /// <summary>
    /// If the swarm sound card leaves, its sound stops and the next card to enter restarts it;
    /// loop-sound cards stop their loop as they leave.
    /// </summary>
    private void OnCardRemovedFromOrbit(Card a_card)
    {
        if (a_card == m_swarmAudioCard)
        {
            StopSwarmAudio(a_card);
        }

        if (m_audioTriggerCards.Contains(a_card))
        {
            a_card.TriggerEffect(m_soundPrefix + "_loop_stop");
            m_audioTriggerCards.RemoveRef(a_card);
        }
    }

    /// <summary>
    /// Only while m_canExit is set, and only for cards still in the orbit container, a collider
    /// touching this one moves its card to the point swarm.
    /// </summary>
    private void OnTriggerEnter(Collider a_collider)
    {
        if (m_canExit)
        {
            CardTemplate cardTemplate = a_collider.GetComponent<CardTemplate>();
            if (cardTemplate != null)
            {
                Card card = cardTemplate.Card;
                if (m_orbitController.Container.Cards.ContainsRef(card))
                {
                    CardParticleContainerController.Transfer(card, m_orbitController, m_pointController);
                }
            }
        }
    }

    /// <summary>
    /// With the defaults 10 and 25: 10 cards gives small with 3 triggers, 11 to 24 give med with 5,
    /// and 25 or more give large with 8; the effect name becomes, for example, "swarm_med_start".
    /// </summary>
    private void StartSwarmAudio(Card a_card)
    {
        if (m_totalCards <= m_smallSize)
        {
            m_numAudioTriggers = m_smallSizeTriggers;
            m_swarmAudio = "small";
        }
        else if (m_totalCards > m_smallSize && m_totalCards < m_mediumSize)
        {
            m_numAudioTriggers = m_mediumSizeTriggers;
            m_swarmAudio = "med";
        }
        else
        {
            m_numAudioTriggers = m_largeSizeTriggers;
            m_swarmAudio = "large";
        }

        a_card.TriggerEffect(m_soundPrefix + "_" + m_swarmAudio + "_start");
        m_swarmAudioCard = a_card;
    }

    /// <summary>
    /// Uses the size chosen at start so the stop effect matches the start effect.
    /// </summary>
    private void StopSwarmAudio(Card a_card)
    {
        a_card.TriggerEffect(m_soundPrefix + "_" + m_swarmAudio + "_stop");
        m_swarmAudioCard = null;
    }




    private void AddLoops()
    {
        // Add audio to one more more cards
        // depends on the amount of cards

        // depending on the size of the bag of cards, dictates the amount of audio triggers in the bag

        var cards = m_orbitController.Container.Cards;

        // With fewer cards than triggers every card gets a loop; otherwise distinct cards are
        // drawn at random, redrawing any card already chosen.
        if (cards.Count < m_numAudioTriggers)
        {
            m_audioTriggerCards = new List<Card>(cards);
        }
        else
        {
            m_audioTriggerCards = new List<Card>();

            for( int i = 0; i < m_numAudioTriggers; i++)
            {
                Card card = null;
                while (card == null)
                {
                    Card randomCard = cards[UnityEngine.Random.Range(0, cards.Count)];
                    if (!m_audioTriggerCards.Contains(randomCard))
                    {
                        card = randomCard;
                    }

                }
                m_audioTriggerCards.Add(card);
            }

        }

        // Each chosen card starts the loop sound; OnCardRemovedFromOrbit stops it as the card
        // leaves.
        for (int i = 0; i < m_audioTriggerCards.Count; i++)
        {
            Card card = m_audioTriggerCards[i];
            card.TriggerEffect(m_soundPrefix + "_loop_start");
        }
    }

    /// <summary> Allows us to discard certain modal based cards before we return them to the bag. </summary>
    private IEnumerator BeginStagedDiscard()
    {
        // DiscardBlessings starts a chain in which each step calls the next from a completion
        // callback: blessings, curses, utilities, equipment, reserve, companion, trials, then
        // StagedDiscardComplete.
        m_stagedDiscard = true;
        m_cardsToDiscard = new List<Card>();
        DiscardBlessings();
        while (m_stagedDiscard)
        {
            yield return null;
        }
    }

    private void DiscardBlessings()
    {
        Modifiers.Data data = Player.Instance.ModifiersData;
        DoDiscardModifiers(data.Blessings.Count - 1, data.Blessings, () => DiscardCurses());
    }

    private void DiscardCurses()
    {
        Modifiers.Data data = Player.Instance.ModifiersData;
        DoDiscardModifiers(data.Curses.Count - 1, data.Curses, () => DiscardUtilities());
    }

    private void DiscardUtilities()
    {
        Utilities.Data data = Player.Instance.UtilitiesData;
        DoDiscardUtilities(data.ModifierData.Count - 1, data.ModifierData, () => DiscardEquipment());
    }

    private void DiscardEquipment()
    {
        Inventory.Data data = Player.Instance.InventoryData;
        // ToArray fixes the set of equipped cards, so the index walk is unaffected if unequipping
        // changes EquippedCards.
        EquipmentCard[] equipment = data.EquippedCards.ToArray();
        DoDiscardEquipment(equipment.Length - 1, equipment, () => UnreserveEquipment());
    }

    private void UnreserveEquipment()
    {
        Inventory.Data data = Player.Instance.InventoryData;
        // Reserve cards are handled in one synchronous pass, then the chain continues directly to
        // the companion.
        for (int i = data.Reserve.Count - 1; i >= 0; i--)
        {
            EquipmentCard reserveEquipmentCard = data.Reserve[i];
            if (reserveEquipmentCard != null)
            {
                reserveEquipmentCard.TriggerDiscard();
                PlayerEquipment.Unreserve(reserveEquipmentCard, null);
                m_cardsToDiscard.Add(reserveEquipmentCard);
            }
        }

        DiscardCompanions();
    }

    private void DiscardCompanions()
    {
        CompanionCard companionCard = Player.Instance.CompanionCard;
        DoDiscardCompanion(companionCard, () => DiscardTrials());
    }

    private void DiscardTrials()
    {
        Trials.Data data = Player.Instance.TrialsData;
        DoDiscardTrialCards(data.TrialCards.Count - 1, data.TrialCards, () => StagedDiscardComplete());
    }

    private void StagedDiscardComplete()
    {
        m_stagedDiscard = false;
    }

    /// <summary>
    /// Processes a_toDiscard[a_index], then calls itself with a_index - 1 from Unequip's callback,
    /// so modifiers are removed one at a time; entries without a card move on immediately. Once the
    /// index is negative a_onComplete runs, which for an empty list (index -1) is at once.
    /// </summary>
    private void DoDiscardModifiers(int a_index, List<Modifiers.ModifierData> a_toDiscard, Action a_onComplete)
    {
        if (a_index >= 0)
        {
            Modifiers.ModifierData modifierData = a_toDiscard[a_index];
            if (modifierData.Card != null)
            {
                ModifierCard modifierCard = modifierData.Card;
                modifierCard.TriggerDiscard();
                m_cardsToDiscard.Add(modifierCard);
                PlayerModifiers.Unequip(modifierCard, (c, cc) => DoDiscardModifiers(a_index - 1, a_toDiscard, a_onComplete));
            }
            else
            {
                DoDiscardModifiers(a_index - 1, a_toDiscard, a_onComplete);
            }
        }
        else
        {
            a_onComplete();
        }
    }

    /// <summary>
    /// Same descending-index pattern as DoDiscardModifiers, for utility entries.
    /// </summary>
    private void DoDiscardUtilities(int a_index, List<Utilities.ModifierData> a_toDiscard, Action a_onComplete)
    {
        if (a_index >= 0)
        {
            Utilities.ModifierData data = a_toDiscard[a_index];
            if (data.Card != null)
            {
                UtilityCard utilityCard = data.Card;
                utilityCard.TriggerDiscard();
                m_cardsToDiscard.Add(utilityCard);
                PlayerUtilities.Unequip(utilityCard, (c, cc) => DoDiscardUtilities(a_index - 1, a_toDiscard, a_onComplete));
            }
            else
            {
                DoDiscardUtilities(a_index - 1, a_toDiscard, a_onComplete);
            }
        }
        else
        {
            a_onComplete();
        }
    }

    /// <summary>
    /// Every entry is discarded and unequipped with a 0.5 argument, and the next index runs from
    /// Unequip's callback.
    /// </summary>
    private void DoDiscardEquipment(int a_index, EquipmentCard[] a_toDiscard, Action a_onComplete)
    {
        if (a_index >= 0)
        {
            EquipmentCard equipmentCard = a_toDiscard[a_index];
            equipmentCard.TriggerDiscard();
            m_cardsToDiscard.Add(equipmentCard);
            PlayerEquipment.Unequip(equipmentCard, false, (c, cc) => DoDiscardEquipment(a_index - 1, a_toDiscard, a_onComplete), 0.5f);
        }
        else
        {
            a_onComplete();
        }
    }

    /// <summary>
    /// A null companion skips straight to a_onComplete.
    /// </summary>
    private void DoDiscardCompanion(CompanionCard a_companionCard, Action a_onComplete)
    {
        if (a_companionCard != null)
        {
            a_companionCard.TriggerDiscard();
            m_cardsToDiscard.Add(a_companionCard);
            PlayerCompanion.Unequip(a_companionCard, null, (c, cc) => a_onComplete());
        }
        else
        {
            a_onComplete();
        }
    }

    /// <summary>
    /// Continues with the next lower index from the EquipData callback, ending in a_onComplete once
    /// the index drops below zero.
    /// </summary>
    private void DoDiscardTrialCards(int a_index, List<TrialCard> a_toDiscard, Action a_onComplete)
    {
        if (a_index >= 0)
        {
            TrialCard trialCard = a_toDiscard[a_index];
            trialCard.TriggerDiscard();
            m_cardsToDiscard.Add(trialCard);
            PlayerTrials.EquipData data = new PlayerTrials.EquipData()
            {
                Card = trialCard,
                Callback = (c) => DoDiscardTrialCards(a_index - 1, a_toDiscard, a_onComplete)
            };
            PlayerTrials.Unequip(data);
        }
        else
        {
            a_onComplete();
        }
    }
}
