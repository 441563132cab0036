/*
 * Runs the chance-card minigame as a NodeCanvas task. It builds a face-up row of cards from
 * blackboard card links and from counts of each chance type, then hides and shuffles them. The
 * player, or a Twitch vote, picks one, and the outcome is written back to blackboard parameters.
 * Setup goes through CreateCards and two triggered events to HideAndShuffle. A click goes through
 * OnChanceCardClicked, an event, SelectCard, RevealChances, RemoveChanceCards and OnChanceChosen,
 * then two more events before EndAction. m_shuffleIndex links these steps so that a click made
 * before a newer shuffle is dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using Fentera;
using Fentera.Data;

[Serializable]
[Category("Chance Cards")]
[Name("Chance Cards")]
public class ChanceCardTask : ObservableTask, IMinigameTask, ICardHolder, IKeywordOwner
{
    /// <summary>
    /// When true, the cards linked in m_bbCards are dealt along with the chance cards, and the
    /// chosen and remaining ones are reported through the bb output lists.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_useBBCards = false;
    /// <summary>
    /// Shuffles the built list once before it is laid out; the animated shuffle in ChanceShuffle
    /// runs either way.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_shuffleAtStart = false;
    /// <summary>
    /// Selects which shuffle count and speed the dungeon supplies in ChanceShuffle.
    /// </summary>
    [SerializeField, HideInInspector]
    public ChanceDifficulty m_difficulty = ChanceDifficulty.Normal;

    /// <summary>
    /// Static hook raised after the per-instance OnComplete, for every task that completes.
    /// </summary>
    public static ChanceDelegate OnCompleted;
    
    /// <summary>
    /// Set in Setup and cleared in OnStop or on a static game reset, so RunningTask is null between
    /// minigames.
    /// </summary>
    private static ChanceCardTask m_runningTask = null;

    /// <summary>
    /// Subscribed to GameResetHelper.OnStaticReset in Setup.
    /// </summary>
    private static void StaticReset()
    {
        m_runningTask = null;
    }

    public static ChanceCardTask RunningTask { get { return m_runningTask; } }

    protected override void OnStop()
    {
        // Unsubscribing before the base stop means a later static reset no longer reaches this
        // task.
        m_runningTask = null;
        GameResetHelper.OnStaticReset -= StaticReset;
        base.OnStop();
    }

    /// <summary>
    /// Position of the chosen card within its container, taken when the click is accepted.
    /// </summary>
    private int m_chanceCardIndex;
    private CardChoice m_cardChoice;
    private Card m_result;
    /// <summary>
    /// Counts HideAndShuffle cycles. The first cycle (0) gets the voice line and a longer pause. A
    /// click completes only if no newer cycle began in between.
    /// </summary>
    private int m_shuffleIndex = 0;
    /// <summary>
    /// True from a HideAndShuffle call until a card is accepted, exposed as ReShuffleConsumed.
    /// </summary>
    private bool m_reShuffleConsumed = false;
    
    public ChanceCardTask()
       : base ()
    {
    }

    public ChanceDifficulty Difficulty { get { return m_difficulty; } }
    public int ChanceCardIndex { get { return m_chanceCardIndex; } }
    public Card Result { get { return m_result; } }
    public bool ReShuffleConsumed { get { return m_reShuffleConsumed; } }

    public override ICameraProperties Camera       { get { return CardCamera.Instance.MapCamera; } }
    protected override Menu         Menu               { get { return null; } }

    /// <summary>
    /// Builds the editor summary line by line. For descriptors Success×2 and Failure×1 the letters
    /// read S|S|F once the trailing bar is trimmed.
    /// </summary>
    protected override string info
    {
        get
        {
            string str = "Chance Cards";
            if (m_useBBCards)
            {
                if ((m_bbCards != null) && ( m_bbCards.value != null ))
                {
                    str += "\nfrom <" + m_bbCards.name + ">";
                }
                else
                {
                    str += "\nfrom <NONE>";
                }
            }
            if (m_chanceTypeDescriptors.Count > 0)
            {
                str += "\n";
                foreach (var descriptor in m_chanceTypeDescriptors)
                {
                    for (int i = 0; i < descriptor.Count; ++i)
                    {
                        switch (descriptor.ChanceType)
                        {
                            case ChanceType.Success:     str += "S"; break;
                            case ChanceType.HugeSuccess: str += "HS"; break;
                            case ChanceType.Failure:     str += "F"; break;
                            case ChanceType.HugeFailure: str += "HF"; break;
                        }
                        str += "|";
                    }
                }
                str = str.TrimEnd(new char[] { '|' });
            }
            else if (!m_useBBCards)
            {
                // Shown only when there are no descriptors and blackboard cards are off, since
                // nothing would be dealt.
                str += "\nEMPTY";
            }
            if (m_shuffleAtStart)
            {
                str = str + " (shuffled)";
            }
            if (m_chanceVar != null)
            {
                str += "\nresult into <" + m_chanceVar.name + ">";
            }
            else
            {
                str += "\nresult into <NONE>";
            }
            if (m_useBBCards)
            {
                if ((m_bbCardsChosen != null) && (m_bbCardsChosen.value != null ))
                {
                    str += "\nor into <" + m_bbCardsChosen.name + ">";
                }
                if ((m_bbCardsRemaining != null) && (m_bbCardsRemaining.value != null ))
                {
                    str += "\nremaining into <" + m_bbCardsRemaining.name + ">";
                }
            }
            if (m_container.isNone)
            {
                str += "\nchosen card to chance container";
            }
            else
            {
                str += "\nchosen card to container <" + m_container.name + ">";
            }
            str += "\n(" + m_difficulty + " Difficulty)";
            // The offsets are listed only when they are nonzero.
            if (m_difficultyShuffleCountOffset.value != 0 )
            {
                str += "\nOffset shuffle count: " + m_difficultyShuffleCountOffset.value;
            }
            if (m_difficultyShuffleSpeedOffset.value != 0f)
            {
                str += "\nOffset shuffle speed: " + m_difficultyShuffleSpeedOffset.value;
            }

            return str;
        }
    }
    
    /// <summary>
    /// Registers the running task and adds the caravan-off lighting preset, which CompleteComplete
    /// removes again. It clears the output lists so they hold only this run's results and resets
    /// the shuffle counter. It then waits for the base setup before dealing the cards.
    /// </summary>
    protected override IEnumerator Setup()
    {
        m_runningTask = this;
        GameResetHelper.OnStaticReset += StaticReset;

        LightingManager.Instance.Add(LightingManager.Instance.Preset_CaravanOff.LightSettings);
        if (m_remainingChanceCards.value != null)
        {
            m_remainingChanceCards.value.Clear();
        }

        if (m_duplicatedCardsTarget.value != null)
        {
            m_duplicatedCardsTarget.value.Clear();
        }
        m_duplicatedCards.Clear();

        m_cardChoice = UI3D.Instance.CardChoice;

        m_shuffleIndex = 0;

        yield return StartCoroutine(base.Setup());

        // Setup1 runs once the choice has been laid out.
        CreateCards(Setup1);
    }

    /// <summary>
    /// Setup1 and Setup2 fire the two setup events in order. Each continues only from the callback
    /// of the one before, so listeners can act before the cards are shown and shuffled.
    /// </summary>
    void Setup1()
    {
        EventManager.Trigger<CardEventChanceSetup>(delegate(Agent c) { Setup2(); });
    }

    void Setup2()
    {
        EventManager.Trigger<SimpleEventChanceSetup>(delegate(Agent c) { SetupComplete(); });
    }

    void SetupComplete()
    {
        TriggerEffect("chance_cards_show");
        HideAndShuffle();
    }

    /// <summary>
    /// Blocks input on the choice group until SelectGroup unlocks it after the shuffle. Blackboard
    /// cards go in first, then Count copies of each descriptor's chance card, so without
    /// m_shuffleAtStart the order is predictable.
    /// </summary>
    void CreateCards(System.Action a_callback)
    {
        UISelection.BlockSelection(m_cardChoice.Container.SelectableGroup);
        List<Card> cards = new List<Card>();

        if (m_useBBCards)
        {
            cards.AddRange(m_bbCards.value.Resolve());
        }

        foreach (var descriptor in m_chanceTypeDescriptors)
        {
            for (int i = 0; i < descriptor.Count; ++i)
            {
                cards.Add(CreateChanceCard(descriptor.ChanceType));
            }
        }

        if (m_shuffleAtStart)
        {
            cards.Shuffle();
        }

        AddCards(cards, a_callback, false);
    }

    /// <summary>
    /// Other code can also add cards here and mark them as duplicates. Duplicates are remembered in
    /// m_duplicatedCards and linked into m_duplicatedCardsTarget, so OnChanceCardClicked can swap
    /// each one for its real twin.
    /// </summary>
    public void AddCards(List<Card> a_cards, System.Action a_callback, bool a_duplicateCards)
    {
        if (a_duplicateCards)
        {
            m_duplicatedCards.AddRange(a_cards);

            if (m_duplicatedCardsTarget.value != null)
            {
                for (int i = 0; i < a_cards.Count; ++i)
                {
                    CardLink cardLink = new CardLink(a_cards[i]);
                    m_duplicatedCardsTarget.value.Add(cardLink);
                }
            }
        }

        CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData()
        {
            cards = a_cards,
            continueAction = OnChanceCardClicked,
            continueText = UIStrings.Instance.Select,
            gambit = true
        };

        // Every card laid out here routes its continue action to OnChanceCardClicked.
        m_cardChoice.SetupChoice(choiceData, a_callback);
    }

    /// <summary>
    /// Moves input focus to the choice group and locks it there. History is switched off while
    /// focus is set, so the given selectable, or the group default when none is given, wins over a
    /// remembered one. The previous setting is restored afterwards, and the lock is applied only if
    /// the group could be set.
    /// </summary>
    private void SelectGroup(UISelectable a_selectable = null)
    {
        UISelectableGroup group = m_cardChoice.Container.SelectableGroup;

        bool useHistory = group.UseHistory;
        UISelection.UnlockGroup(group);
        group.UseHistory = false;

        UISelectable selectableToSet = a_selectable;
        if (selectableToSet == null)
        {
            selectableToSet = group.DefaultSelectable;
        }
        
        if (UISelection.TrySetGroup(group, selectableToSet, false))
        {
            UISelection.LockGroup(group);
        }

        group.UseHistory = useHistory;
    }

    /// <summary>
    /// Instantiates the prefab for a chance type into the deck's display container; the result is
    /// null if the created card is not a ChanceCard.
    /// </summary>
    public static ChanceCard CreateChanceCard(ChanceType a_chanceType)
    {
        Card chanceCardPrefab = CardManager.Instance.GetChanceCardPrefab(a_chanceType);
        ChanceCard newChanceCardInstance = Card.Create(chanceCardPrefab, DeckManager.Instance.DisplayContainer, true, null) as ChanceCard;
        return newChanceCardInstance;
    }

    /// <summary>
    /// Also serves as a re-shuffle: it marks ReShuffleConsumed and starts a full reveal, hide and
    /// shuffle cycle.
    /// </summary>
    public void HideAndShuffle()
    {
        m_reShuffleConsumed = true;
        StartCoroutine(DoHideAndShuffle());
    }

    private IEnumerator DoHideAndShuffle()
    {
        // The post-increment means the first cycle sees 0 while m_shuffleIndex already points past
        // it, which is what SelectCard compares against.
        int shuffleIndex = m_shuffleIndex++;
        bool first = shuffleIndex == 0;
        
        if (first)
        {
            Voice.Instance.PostTrigger(Voice.Trigger.ChanceStart);
        }

        // Shows the cards face up first so the player sees what is being shuffled.
        yield return StartCoroutine(RevealChances(null));

        yield return new WaitForSeconds(first ? 1.0f : 0.2f);
        
        HideChoiceCards();
        TriggerEffect("chance_cards_hide");
        // The cards must finish flipping before the shuffle moves them.
        yield return StartCoroutine(m_cardChoice.Container.WaitForCardTransitions());

        yield return StartCoroutine(ChanceShuffle(m_difficulty));

        TwitchManager twitch = TwitchManager.Instance;
        if ((twitch != null) && twitch.IsConnected && twitch.CanVoteOnChance)
        {
            twitch.StartChanceVote(m_cardChoice.Container.Cards);
        }

        // Selection is unlocked only now, so clicks during the shuffle are ignored.
        SelectGroup();
    }

    /// <summary>
    /// Deals the chosen card to m_container when that is set, otherwise to the deck display
    /// container, and ends the choice. The remaining cards are then either discarded, with the
    /// callback run once the batch discard finishes, or left in place and repositioned, with the
    /// callback run at once.
    /// </summary>
    private void RemoveChanceCards(Card a_chosenCard, System.Action<Card> a_callback)
    {
        TriggerEffect("chance_cards_remove");
            
        if (a_chosenCard != null)
        {
            CardContainer chosenCardContainer = DeckManager.Instance.DisplayContainer;
            if (m_container != null && m_container.value != null)
            {
                chosenCardContainer = m_container.value;
            }

            Card.Deal(a_chosenCard, chosenCardContainer); 
        }

        List<Card> remainingCards = m_cardChoice.EndChoice(true);

        if (m_discardRemainingOnComplete.value)
        {
            CardBatchDeal.Data data = new CardBatchDeal.Data()
            { 
                Cards = remainingCards, Callback = delegate(CardBatchDeal.Data d)
                {
                    a_callback(a_chosenCard);
                }
            };

            Card.Discard(data);
        }
        else
        {
            m_cardChoice.Container.RepositionCards(null);

            a_callback(a_chosenCard);
        }
    }
    
    private List<Card> m_duplicatedCards = new List<Card>();
        
    /// <summary>
    /// Ignores the click while any object holds the selection lock. Only face-down (Flipped) cards
    /// count, that is after HideChoiceCards; clicks on face-up cards during the reveal do nothing.
    /// </summary>
    private void OnChanceCardClicked(UISelectable a_selectable)
    {
        Card card = a_selectable.GetComponent<Card>();
        if ( (card != null) && ( card.Selectable.Selection.LockedObject == null ))
        {
            Card selectedCard = card;

            // For duplicated cards, find one that is the same card but not a duplicate
            // And swap indices with the same card (as we don't want the player seeing the result of swapping)
            if (m_duplicatedCards.Contains(card))
            {
                // Find a card of the same type that isn't a duplicate
                List<Card> cards = m_cardChoice.Container.Cards;
                for (int i = 0; i < cards.Count; ++i)
                {
                    Card oppositeCard = cards[i];
                    // Matches on card data id. If no non-duplicate twin is found, the duplicate
                    // itself stays selected.
                    if ((oppositeCard.CardData.Id == card.CardData.Id) && !m_duplicatedCards.Contains(oppositeCard))
                    {
                        m_cardChoice.Container.SwapCardIndicesAndPositions(card, oppositeCard);
                        selectedCard = oppositeCard;
                        break;
                    }
                }
            }

            if (selectedCard.Flipped)
            {
                TwitchManager twitch = TwitchManager.Instance;
                if (twitch != null)
                {
                    twitch.StopChanceVote();
                }

                selectedCard.Selectable.IsSelectable = false;

                m_chanceCardIndex = selectedCard.Container.Cards.IndexOfRef(selectedCard);
                m_reShuffleConsumed = false;
        
                // Captured so SelectCard can tell whether HideAndShuffle started another cycle
                // while the event was running.
                int selectCardIndex = m_shuffleIndex;

                // Input stays blocked until SelectCard or the next shuffle unlocks it.
                UISelection.BlockSelection(m_cardChoice.Container.SelectableGroup);
                EventManager.Trigger<CardEventChanceSelected>(Agent.Make(selectedCard), delegate(Agent c) { SelectCard(selectedCard, selectCardIndex); });
            }
        }
    }

    /// <summary>
    /// Re-enables the card. Only when no new shuffle began since the click does it focus and lock
    /// that card and start the reveal; otherwise the stale click is dropped.
    /// </summary>
    private void SelectCard(Card a_card, int a_selectCardIndex)
    {
        a_card.Selectable.IsSelectable = true;

        if (a_selectCardIndex == m_shuffleIndex)
        {
            SelectGroup(a_card.Selectable);
            UISelection.LockHoveredObject(a_card.Selectable);

            StartCoroutine(RevealChances(a_card));
        }
    }
    
    /// <summary>
    /// Turns every card face up, waits for the flips, restores each card's default material and
    /// raises OnRevealChances. With null, as at the start of each cycle, it only shows the cards.
    /// With a card, it plays that card's choose effect, pauses 0.2 s, blocks the card and hands off
    /// to RemoveChanceCards.
    /// </summary>
    private IEnumerator RevealChances(Card a_selectedCard)
    {
        if (a_selectedCard != null)
        {
            TriggerEffect("chance_cards_reveal");
        }

        List<Card> choiceCards = m_cardChoice.Container.Cards;
        foreach (Card card in choiceCards)
        {
            card.Flipped = false; 
        }

        m_cardChoice.Container.RepositionCards();
        
        yield return StartCoroutine(m_cardChoice.Container.WaitForCardTransitions());
        
        foreach (Card card in choiceCards)
        {
            if (card == null)
            {
                Debug.LogError("ChoiceContainer has a null card - inform Dana and/or Lee");
            }
            if (card.CardTemplate == null)
            {
                Debug.LogError("ChoiceContainer has a card ("+ card.CardData.Id + ") without a CardTemplate - inform Dana and/or Lee", card);
            }
            card.CardTemplate.CardMaterial = card.GetDefaultMaterial();
        }

        if (OnRevealChances != null)
        {
            OnRevealChances(this);
        }


        if (a_selectedCard != null)
        {
            UIManager.Instance.TriggerEffect(a_selectedCard.OnMinigameChooseEffect);

            yield return new WaitForSeconds(0.2f);

            UISelection.BlockSelection(a_selectedCard.Selectable);

            Voice.Instance.PostTrigger(Voice.Trigger.ChanceSelect);

            RemoveChanceCards(a_selectedCard, OnChanceChosen);
        }
    }
    
    /// <summary>
    /// Stores the result. A chance card writes its type to m_chanceVar, and any other card is
    /// linked into m_bbCardsChosen.
    /// </summary>
    private void OnChanceChosen(Card a_card)
    {
        m_result = a_card;

        ChanceCard chanceCard = a_card as ChanceCard;
        if (chanceCard != null)
        {
            // ChanceTypeResult
            m_chanceVar.value = chanceCard.ChanceType;
        }
        else
        {
            // CardResult
            if ((m_bbCardsChosen != null) && (m_bbCardsChosen.value != null))
            {
                m_bbCardsChosen.value.Add(new CardLink(a_card));
            }
        }

        // CardsRemaining
        if (m_useBBCards)
        {
            if ((m_bbCardsRemaining != null) && (m_bbCardsRemaining.value != null))
            {
                // Each source link whose resolved card is not the chosen one goes to the remaining
                // list, so with links A, B and C and B chosen it receives A and C.
                for (int i = 0; i < m_bbCards.value.Count; ++i)
                {
                    if (m_bbCards.value[i].Resolve() != a_card)
                    {
                        m_bbCardsRemaining.value.Add(m_bbCards.value[i]);
                    }
                }
            }

            // The source list is cleared only after the remaining list is filled, because that
            // loop reads m_bbCards.
            if (m_clearList)
            {
                m_bbCards.value.Clear();
            }
        }

        if (m_remainingChanceCards.value != null)
        {
            // Links only the ChanceCard entries still in the choice container; other cards are
            // skipped.
            for (int i = 0; i < m_cardChoice.Container.Cards.Count; ++i)
            {
                Card card = m_cardChoice.Container.Cards[i];

                ChanceCard chanceCardChoice = card as ChanceCard;
                if (chanceCardChoice != null)
                {
                    m_remainingChanceCards.value.Add(new CardLink(chanceCardChoice));
                }
            }
        }

        // Releases the lock placed on the chosen card in SelectCard.
        UISelection.UnlockGroup(a_card.Selectable);

        Complete1(a_card);
    }

    /// <summary>
    /// Complete1 and Complete2 fire the two completion events in order, each continuing in the
    /// callback of the one before.
    /// </summary>
    void Complete1(Card a_card)
    {
        EventManager.Trigger<CardEventChanceComplete>( Agent.Make(a_card), delegate(Agent a) { Complete2(a_card); } );
    }

    void Complete2(Card a_card)
    {
        EventManager.Trigger<SimpleEventChanceComplete>(Agent.Make(a_card), delegate(Agent a) { CompleteComplete(a_card); });
    }

    /// <summary>
    /// Final step. It posts analytics, starts the camera transition out and removes the lighting
    /// preset added in Setup. It then raises the instance delegate before the static one and ends
    /// the action as successful.
    /// </summary>
    void CompleteComplete(Card a_card)
    {
        Analytics.PostChanceComplete(this);

        StartCoroutine(TransitionCameraOut());

        LightingManager.Instance.Remove(LightingManager.Instance.Preset_CaravanOff.LightSettings);

        if (OnComplete != null)
        {
            OnComplete(this);
        }

        if (OnCompleted != null)
        {
            OnCompleted(this);
        }
        
        EndAction(true);
    }

    /// <summary>
    /// Count and speed come from the dungeon's values for the difficulty plus the offsets. For
    /// example, dungeon count 3, dungeon offset -1 and task offset -5 give max(1, -3) = 1 shuffle;
    /// speed is kept at 0 or above. The animated shuffle's enumerator is stepped by hand so its
    /// yields pass through this coroutine.
    /// </summary>
    private IEnumerator ChanceShuffle(ChanceDifficulty a_difficulty)
    {
        TriggerEffect("chance_cards_shuffle_start");

        Dungeon dungeon = Challenge.Instance.Dungeon;
        ChanceShuffleDifficulty chanceShuffle = dungeon.GetChanceShuffle(a_difficulty);

        int chanceShuffleCount = Mathf.Max(1, chanceShuffle.Count + dungeon.ChanceShuffleCountOffset + m_difficultyShuffleCountOffset.value);
        float chanceShuffleSpeed = Mathf.Max(0, chanceShuffle.Speed + m_difficultyShuffleSpeedOffset.value);

        IEnumerator enumerator = m_cardChoice.AnimatedShuffle(chanceShuffleCount, chanceShuffleSpeed);
        while (enumerator.MoveNext())
        {
            yield return enumerator.Current;
        }

        TriggerEffect("chance_cards_shuffle_stop");
    }

    /// <summary>
    /// Raises OnHideChoiceCards and turns every card face down, then picks each card's back
    /// material from its rarity and the hash of its instance id. Chance cards with the default
    /// appearance change material only while a Twitch chance vote can run. Other cards get the
    /// Twitch material, or else their appearance's chance material.
    /// </summary>
    private void HideChoiceCards()
    {
        if (OnHideChoiceCards != null)
        {
            OnHideChoiceCards(this);
        }

        List<Card> cards = m_cardChoice.Container.Cards;

        foreach (Card card in cards)
        {
            card.Flipped = true;
            if (card is ChanceCard)
            {
                if (card.IsDefaultAppearance)
                {
                    TwitchManager twitch = TwitchManager.Instance;
                    if (twitch && twitch.IsConnected && twitch.CanVoteOnChance)
                    {
                        card.CardTemplate.CardMaterial = twitch.ChanceCardAppearance.GetMaterial(card.Rarity, card.CardData.InstanceId.GetHashCode());
                    }
                }
            }
            else
            {
                TwitchManager twitch = TwitchManager.Instance;
                if (twitch && twitch.IsConnected && twitch.CanVoteOnChance)
                {
                    card.CardTemplate.CardMaterial = twitch.ChanceCardAppearance.GetMaterial(card.Rarity, card.CardData.InstanceId.GetHashCode());
                }
                else
                {
                    CardAppearance appearance = card.Appearance;
                    if (appearance)
                    {
                        card.CardTemplate.CardMaterial = appearance.GetChanceMaterial(card.Rarity, card.CardData.InstanceId.GetHashCode());
                    }
                }
            }
        }

        m_cardChoice.Container.RepositionCards(null);
    }

    /// <summary>
    /// Every named effect goes to the encounter panel of the card table.
    /// </summary>
    private void TriggerEffect(string a_effect)
    {
        CardTableManager.Instance.EncounterPanel.TriggerEffect(a_effect);
    }

    public string Title { get { return "Chance Cards"; } }

    /// <summary>
    /// Yields the blackboard cards only when they are set directly on the task rather than bound to
    /// a blackboard variable; links that resolve to null are skipped.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        if (m_useBBCards && !m_bbCards.useBlackboard && (m_bbCards.value != null))
        {
            for (int i = 0; i < m_bbCards.value.Count; ++i)
            {
                Card card = m_bbCards.value[i].Resolve();
                if (card != null)
                {
                    yield return card;
                }
            }
        }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.Chance;
        }
    }


    /// <summary>
    /// One chance type and how many copies of it to create; Count may be bound to a blackboard int.
    /// </summary>
    [Serializable]
    public class ChanceTypeDescriptor
    {
        public ChanceType ChanceType;
        public BBParameter<int> Count;
    }
    [IncludeParseVariables]
    [SerializeField, HideInInspector]
    public List<ChanceTypeDescriptor> m_chanceTypeDescriptors = new List<ChanceTypeDescriptor>();
    /// <summary>
    /// Added to the dungeon's shuffle values in ChanceShuffle.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<int> m_difficultyShuffleCountOffset = 0;
    [SerializeField, HideInInspector]
    public BBParameter<float> m_difficultyShuffleSpeedOffset = 0;

    public delegate void ChanceDelegate(ChanceCardTask a_task);
    public ChanceDelegate OnComplete;

    public ChanceDelegate OnHideChoiceCards;
    public ChanceDelegate OnRevealChances;

    // bb params
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();

    // cards array - if true original array is cleared at end
    [SerializeField, HideInInspector]
    public bool m_clearList = true;

    // chance var is the reveal chance
    [SerializeField, HideInInspector]
    public BBParameter<ChanceType> m_chanceVar = new BBParameter<ChanceType>();

    // bbCardsChosen card array is filled with the chosen cards
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCardsChosen = new BBParameter<List<CardLink>>();

    // container is the placement container for the card that is chosen
    [SerializeField, HideInInspector]
    public BBParameter<CardContainer> m_container = new BBParameter<CardContainer>();

    // bbCardsRemaining card array is filled with the cards not chosen
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCardsRemaining = new BBParameter<List<CardLink>>();

    /// <summary>
    /// When true, the cards not chosen are discarded in RemoveChanceCards; otherwise they stay in
    /// the choice container.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_discardRemainingOnComplete = new BBParameter<bool>(true);

    // remainingChanceCards card array is filled after the chance select, with chance cards remaining (from the player side)
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_remainingChanceCards = new BBParameter<List<CardLink>>();

    // Duplicated cards are marked while being created
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_duplicatedCardsTarget = new BBParameter<List<CardLink>>();
}
