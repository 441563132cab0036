/*
 * Sets up each new dungeon on the card table and fills the per-type decks it plays from. Every
 * start path first runs StartNewDungeonCommon, which copies the player's and the challenge's cards
 * and adds the next dungeon level. The animated path, StartNewDungeon, then swirls the cards
 * through a particle torus, plays the dealer's tamper cards and lands each card in its deck. The
 * quick path deals everything at once and then runs the intro and challenge-card steps. The silent
 * path does the same instant deal with decks hidden, and CompleteSilentDungeon must be called
 * later to reveal them and start the level. GetTargetDeck routes every card to its deck by card
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;
using Fentera.Particles.Forces;


/// <summary>
/// Manages the Card Table, including creating dungeons set up and dealing dungeon cards onto the board.
/// 
/// The CardTableManager exists as a singleton, and remains alive for the duration of the game.
/// </summary>
public class CardTableManager : MonoBehaviour
{
	#region Nested

	/// <summary>
	/// Options carried through one dungeon setup. Animated decides where StartNewDungeonCommon puts
	/// the cards it creates. TamperCards holds the dealer cards made on the animated path until
	/// CardParticlesToDecks destroys them.
	/// </summary>
	private class DungeonSetupData
	{
		public ITransition Transition;
		public bool Animated;
		/// <summary>
		/// Filled only when Animated is true, and emptied again by CardParticlesToDecks once the
		/// cards have landed.
		/// </summary>
		public List<Card> TamperCards = new List<Card>();
	}

	#endregion

	#region Delegates

	/// <summary>
	/// Signature used by OnReturnToMap.
	/// </summary>
	public delegate void CardTableDelegate ();

	#endregion // Delegates

	#region Inspector

	[SerializeField] Map m_map;
	[SerializeField] EncounterPanel m_encounterPanel;
	[SerializeField] SoundSet m_firstRunMapMusic;
	[SerializeField] SoundSet m_mapMusic;
	[SerializeField] SoundSet m_deckChangesSoundSet;
	[SerializeField] SoundSet m_dealSoundSet;
	[SerializeField] CustomisationHelper m_customisationHelper;
	[SerializeField] FlightPath m_encounterInterruptFlightPath;
	[SerializeField] DealSequenceCardContainerController m_cardController;
	[SerializeField] CardParticleOrbitForce.OrbitPropertyTween[] m_orbitProperties;

	#endregion // Inspector

	#region Member Vars

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at the object being
	/// destroyed, so destroying an older object cannot null out a newer one.
	/// </summary>
	static CardTableManager m_instance;

	#endregion // Member Vars

	/// <summary>
	/// Static accessor to the instance. This instance is non-null for the entire
	/// duration of the game.
	/// </summary>
	public static CardTableManager Instance
	{
		get { return m_instance; }
	}

	public EncounterPanel EncounterPanel
	{
		get { return m_encounterPanel; }
	}

	/// <summary>
	/// When set, ReturnToMap calls this instead of focusing the map.
	/// </summary>
	public CardTableDelegate OnReturnToMap { get; set; }

	private DeckTamperer m_deckTamperer;
	public DeckTamperer DeckTamperer { get { return m_deckTamperer; } }

	public FlightPath EncounterInterruptFlightPath { get { return m_encounterInterruptFlightPath; } }

	/// <summary>
	/// Uses the current challenge's MapMusicSet when there is a challenge and it defines one, and
	/// falls back to the inspector's m_mapMusic otherwise.
	/// </summary>
	public SoundSet MapMusic
	{
		get
		{
			Challenge challenge = Challenge.Instance;
			if (challenge != null)
			{
				MusicSet set = challenge.MapMusicSet;
				if (set != null)
				{
					return set;
				}
			}
			return m_mapMusic;
		}
	}

	#region MonoBehaviour

	void Awake ()
	{
		m_instance = this;
		// Read from the same GameObject. If that object has no DeckTamperer, GetComponent gives
		// null.
		m_deckTamperer = GetComponent<DeckTamperer>();
	}

	void OnDestroy ()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	#endregion // MonoBehaviour

	/// <summary>
	/// The delegate takes priority. Without it, the map is focused only if it already has a layout,
	/// so with neither nothing happens.
	/// </summary>
	public void ReturnToMap ()
	{
		if ( OnReturnToMap != null )
		{
			OnReturnToMap();
		}
		else if ( m_map.MapLayout != null )
		{
			m_map.Focus();
		}
	}

	/// <summary>
	/// Instantly generate the next dungeon without any animation. This includes no cards being dealt onto the board. Used for reconnecting back into a dungeon without breaking the illusion.
	/// </summary>
	public IEnumerator SilentDungeonSetup ( ITransition a_transition = null )
    {
        // Not animated, so the common setup puts every created card into StartingDeck for
        // SilentDealDungeon to hand out instantly. Decks and spreads are hidden afterwards until
        // CompleteSilentDungeon shows them.
        DungeonSetupData setupData = new DungeonSetupData();
        setupData.Transition = a_transition;
        setupData.Animated = false;
        yield return StartCoroutine(StartNewDungeonCommon(setupData));
        yield return StartCoroutine( SilentDealDungeon( a_transition ) );
        DeckManager.Instance.HideDecksAndSpreads(true);
    }

    /// <summary>
    /// Same steps as QuickDealDungeon, but with no music change and no ShowPlayerHand, so nothing
    /// visible changes. Loadout cards are created only after the starting deck has been
    /// distributed, so they are not routed into the typed decks.
    /// </summary>
    private IEnumerator SilentDealDungeon(ITransition a_transition)
	{
        var challenge = Challenge.Instance;
		var dungeon = challenge.Dungeon;
		var deckManager = DeckManager.Instance;

		DistributeStartingDeckQuick( dungeon, a_transition );

        // Started without waiting, so the map layout builds alongside the remaining steps.
        StartCoroutine(Map.Instance.CreateNextMapLayout(dungeon, true));
		List<CardData> loadoutData = challenge.PlayerDeckData.LoadoutCardData;
		for (int i = 0; i < loadoutData.Count; i++)
		{
			Card.Create( loadoutData[i], deckManager.StartingDeck, true );
		}

		yield return StartCoroutine( challenge.InitDefaultEquipment( GameState_Map.FirstChallengeRun ) );

		// Walks backwards, which keeps the indices valid if LoadoutActivate takes a card out of
		// StartingDeck.
		for ( int i = deckManager.StartingDeck.Cards.Count-1; i >= 0; i-- )
		{
			Card card = deckManager.StartingDeck.Cards[i];
			card.LoadoutActivate();
		}

		// Passing true means any default item is equipped with no delay.
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Weapon, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Shield, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Armour, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Helm, true );

		deckManager.StatHand.Init();
		deckManager.PlayerCompanionHand.Init();
    }

    /// <summary>
    /// Call this only after SilentDungeonSetup has finished. It resets the map, shows the decks
    /// again, and runs the same intro, challenge-card and level start as the quick path.
    /// </summary>
    public void CompleteSilentDungeon()
    {
        Map.Instance.Reset();
        DeckManager.Instance.HideDecksAndSpreads( false );
        Challenge c = Challenge.Instance;
		var dungeon = c.Dungeon;
        StartCoroutine( CompleteQuickDungeon(c, dungeon) );
	}

    public void StartNewDungeonQuick(ITransition a_transition)
    {
        StartCoroutine(DoStartNewDungeonQuick(a_transition));
    }

    /// <summary>
    /// Waits for the common setup only. QuickDealDungeon and CompleteQuickDungeon are then started
    /// together without being awaited, so they run side by side.
    /// </summary>
    private IEnumerator DoStartNewDungeonQuick(ITransition a_transition)
    {
        var challenge = Challenge.Instance;
        var dungeon = challenge.Dungeon;
        DungeonSetupData setupData = new DungeonSetupData();
        setupData.Transition = a_transition;
        setupData.Animated = false;
        yield return StartCoroutine(StartNewDungeonCommon(setupData));
        StartCoroutine( QuickDealDungeon( a_transition ) );
        StartCoroutine( CompleteQuickDungeon( challenge, dungeon ) );
	}

	/// <summary>
	/// On the first challenge run it plays the voiced intro, the gender choice and the menu switch,
	/// waiting whenever a voice clip is playing. It then shows the challenge card, deals it to the
	/// player's challenge hand, moves the player to the start, sets up scoring and begins the
	/// level.
	/// </summary>
	private IEnumerator CompleteQuickDungeon( Challenge a_challenge, Dungeon a_dungeon )
	{
		if ( GameState_Map.FirstChallengeRun )
		{
			while ( Voice.Instance.CurrentClip != null )
			{
				yield return null;
			}
			bool skipIntro = false;
			if ( !skipIntro )
			{
				Voice.Instance.PostTrigger( Voice.Trigger.Intro );
			}
			yield return StartCoroutine( m_customisationHelper.InitialGenderChoice() );
			// PopAll and Push return false while they cannot act yet, so each one is retried once
			// per frame until it succeeds.
			while ( !MenuManager.Instance.PopAll( MenuManager.StackPriority.Primary ) )
			{
				yield return null;
			}
			while ( !MenuManager.Instance.Push( MenuManager.Instance.MapMenu ) )
			{
				yield return null;
			}
			while ( Voice.Instance.CurrentClip != null )
			{
				yield return null;
			}
            
			MusicManager.Instance.Replace( m_firstRunMapMusic );
			
			if ( !skipIntro )
			{
				Voice.Instance.PostTrigger( Voice.Trigger.Intro );
			}
			while ( Voice.Instance.CurrentClip != null )
			{
				yield return null;
			}
			yield return new WaitForSeconds( 1.0f );
			Voice.Instance.PostTrigger( Voice.Trigger.ChallengeDeal );
		}

		// On the first run this passes an effect trigger for the fool deal. Otherwise it passes an
		// empty string, which ShowChallengeCard skips.
		yield return StartCoroutine( ShowChallengeCard( a_challenge, true, GameState_Map.FirstChallengeRun ? "deal_display_challenge_fool" : string.Empty ) );
		
		Card.Deal( a_challenge.Card, DeckManager.Instance.PlayerChallengeHand, 1.0f );
		if ( GameState_Map.FirstChallengeRun )
		{
			DeckManager.Instance.ShowPlayerHand( false, false );
		}
		// Cleared only after ShowChallengeCard and the hand display, because both read the flag.
		// Once cleared, later runs skip the whole intro branch.
		GameState_Map.FirstChallengeRun = false;

		yield return StartCoroutine( Map.Instance.MovePlayerToStart( false ) );

		InitScores();

		// Begun last, after the player token has moved and scores exist.
		a_dungeon.BeginLevel();
	}

	/// <summary>
	/// Start a new dungeon challenge.
	/// </summary>
	/// <param name="a_transition">The transition used for the deal.</param>
	/// <returns>An IEnumerator to use with StartCoroutine.</returns>
	public IEnumerator StartNewDungeon( ITransition a_transition, Action a_onDealStart )
	{
		// The fully animated start. a_onDealStart may be null. It runs after the cards are created
		// and before any dealing is shown.
		Challenge challenge = Challenge.Instance;
		Dungeon dungeon = challenge.Dungeon;

		DungeonSetupData setupData = new DungeonSetupData();
		setupData.Transition = a_transition;
		setupData.Animated = true;

		yield return StartCoroutine( StartNewDungeonCommon( setupData ) );

		if ( a_onDealStart != null )
		{
			a_onDealStart();
		}

		yield return StartCoroutine( AnimatedDealDungeon( setupData ) );
		
		yield return StartCoroutine( Map.Instance.MovePlayerToStart( false ) );

		InitScores();

		dungeon.BeginLevel();
	}

	/// <summary>
	/// Scores are set up only for scored challenges, from the challenge card and the player's
	/// companion card.
	/// </summary>
	private void InitScores()
	{
		if ( Challenge.Instance.IsScored )
		{
			Player.Instance.InitScore( Challenge.Instance.ChallengeCard, Player.Instance.CompanionCard );
		}
	}

	/// <summary>
	/// Clears StartingDeck, applies the challenge's rule changes and creates the campfire card. On
	/// non-animated runs it also rebuilds the player's deck from its data. It then copies every
	/// card of every challenge deck, adds the next dungeon level, resets encounter state and resets
	/// the map.
	/// </summary>
	private IEnumerator StartNewDungeonCommon( DungeonSetupData a_setupData )
	{
        var challenge = Challenge.Instance;
        var dungeon = challenge.Dungeon;
        var deckManager = DeckManager.Instance;
		
		// totalCards is shared by both creation loops and the code yields a frame after every 10th
		// card. For example, 8 player cards and 17 challenge cards give yields after cards 10 and
		// 20.
		int cardsPerFrame = 10;
		int totalCards = 0;

		deckManager.StartingDeck.Clear();

        challenge.EquipRuleChanges();

		if ( challenge.CampfireCardPrefab != null )
		{
			// On non-animated runs the campfire card goes into StartingDeck like every other card
			// and is routed out later by GetTargetDeck.
			challenge.CreateCampfireCard( !a_setupData.Animated ? deckManager.StartingDeck : deckManager.CampfireDeck );
		}
        
        if ( !a_setupData.Animated )
        {
            // put player's deck in starting deck to be distributed
            List<CardData> startingDeckData = dungeon.CreateStartingDeckData(Player.Instance.DeckCardSet);
            foreach (CardData cardData in startingDeckData)
            {
                Card.Create(cardData, deckManager.StartingDeck, true);
                ++totalCards;
                if (totalCards % cardsPerFrame == 0)
                {
                    yield return null;
                }
            }
        }

        
        foreach ( CardSet deck in challenge.Decks )
        {
            foreach ( Card card in deck.Cards )
            {
                CardData cardData = card.Save();
                // Animated runs place each copy straight into its typed deck. Non-animated runs
                // leave it in StartingDeck for DistributeStartingDeckQuick.
                CardContainer targetContainer = !a_setupData.Animated ? deckManager.StartingDeck : GetTargetDeck(card);
                // The copy starts from the template's saved data, so without a fresh Guid it would
                // share the template's instance id.
                cardData.InstanceId = Guid.NewGuid().ToString(); // Needs to be unique!!
                Card newCard = Card.Create( cardData, targetContainer, true );
                // The dealer's mark is looked up on the template card and applied to the new copy.
                ModifyChallengeDeckCard( newCard, deck, challenge.HasDealersMark( card ) );

				++totalCards;
                if ( totalCards % cardsPerFrame == 0 )
                {
                    yield return null;
                }
            }
        }

        if (a_setupData.Animated)
        {
            // Dealer cards exist only on the animated path. They are copied into the tamperer's
            // deck-changes deck, marked, and remembered in TamperCards for later removal.
            foreach (Card dealerCardTemplate in challenge.DealerCards)
            {
                Card dealerCard = Card.Create(dealerCardTemplate, DeckTamperer.DeckChangesDeck, true);
                dealerCard.SetMark(CardManager.Instance.DealerCardMark);
                a_setupData.TamperCards.Add(dealerCard);
            }

            if (a_setupData.TamperCards.Count > 0)
            {
                var tamperData = new DeckTamperer.TamperData();
                tamperData.Cards = new List<Card>(a_setupData.TamperCards);
                tamperData.GetTargetContainer =
					(Card c) => { return DeckManager.Instance.DealSequenceController.Container; };
                tamperData.Transition = a_setupData.Transition;
                tamperData.Temporary = !a_setupData.Animated;
                
                if (a_setupData.Animated)
                {
                    tamperData.Arrange = false;
					tamperData.TamperDisplayAcceleration = 0.75f;
                }

                DeckTamperer.EnqueueTamperData(tamperData);
            }
        }
        
        // The next level is added after all cards exist. Map.Reset runs last, after the level has
        // been added.
        Dungeon.MapLayoutBuildData mapLayoutBuildData = dungeon.GetNextMapLayout();
        dungeon.AddNewDungeonLevel(mapLayoutBuildData);

        //Reset companion blackbox vars
        GlobalBlackboardManager.Instance.ResetEncounters();

        //Reset CompanionIntro seen Key
        KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        keyData.SetInt("COMPANION_INTRO_PLAYED", 0);
        
		Map.Instance.Reset();
	}

	/// <summary>
	/// Plays the animated deal. The StartingDeck's parent and local position, rotation and scale
	/// are stored here and put back at the end, undoing anything the sequence does to them.
	/// </summary>
	private IEnumerator AnimatedDealDungeon( DungeonSetupData a_setupData )
	{
        Dealer.Instance.PlayAnimation(Dealer.Animation.DealStart);
        
        var challenge = Challenge.Instance;
        var dungeon = challenge.Dungeon;
        var deckManager = DeckManager.Instance;

        var startingDeckTransform = deckManager.StartingDeck.transform; 
        var startingDeckParent = startingDeckTransform.parent;
        var startingDeckPosition = startingDeckTransform.localPosition;
        var startingDeckRotation = startingDeckTransform.localRotation;
        var startingDeckScale = startingDeckTransform.localScale;

		Voice.Instance.PostTrigger( Voice.Trigger.RuleChanges );

		MusicManager.Instance.Replace( m_deckChangesSoundSet );

        deckManager.StatHand.Init();
        m_cardController.CardParticleWorld.RespawnAllParticles();
        m_cardController.gameObject.SetActive(true);
        foreach (var property in m_orbitProperties)
        {
            CardParticleOrbitForce.TweenProperty(
                m_cardController.OrbitForce, 
                property.Property, 
                property.StartValue, 
                property.EndValue,
                property.Duration, 
                property.Ease);
        }
        m_cardController.AnimateToEnd();

        var modes = DeckBuilder.Instance.AllModes;
        // Computed before dealing, from the cards in all deck-builder modes. The challenge card is
        // not counted, so two modes holding 12 and 8 cards give 20.
        m_cardController.TotalCards = modes.Sum(c => c.Deck.Container.Cards.Count);

		List<Card> cardsToDeal = new List<Card>();
		cardsToDeal.Add(challenge.Card);
        
        // deal all extra decks onto board
        m_cardController.Container.TriggerEffect("deal_torus_start");
        m_cardController.Container.TriggerEffect("torus_start");
		foreach ( DeckBuilderMode mode in modes )
        {
            List<Card> cards = mode.Deck.Container.Cards;
			for (int i = 0; i < cards.Count; i++)
			{
				Card card = cards[i];
                cardsToDeal.Add(card);
			}

            if (mode.UseStockpileCards)
            {
                foreach (Card card in mode.StockpileCards)
                {
                    // A stockpile card is copied into its type's stockpile deck only when no card
                    // in the mode's Source has the same Id.
                    if (!mode.Source.Any(c => c.Id == card.CardData.Id))
                    {
                        Card.Create(card, DeckManager.Instance.GetStockpileDeck(card.CardType), true);
                    }
                }
            }
        }
        
        var batchDealData = new CardBatchDeal.Data();
        batchDealData.Cards = cardsToDeal;
        batchDealData.ToContainer = m_cardController.Container;
		batchDealData.MaxTotalDuration = 1f;
        batchDealData.Arrange = false;
        
		// Deals the challenge card and every mode's cards into the torus container, spread over at
		// most one second without arranging them.
		CardBatchDeal batchDeal = Card.Deal( batchDealData );

        foreach ( DeckBuilderMode mode in modes )
        {
            // Runs after the deal has started, and the cards being dealt are excluded from the
            // clear.
            mode.ClearCardsExcluding( cardsToDeal );
        }
        // Waits frame by frame until every card has reached the torus.
        while ( !batchDeal.Done )
        {
            yield return null;
        }
        
        m_cardController.AddLoops();

        DeckBuilder.Instance.gameObject.SetActive(false);

        m_cardController.Container.TriggerEffect("deal_torus_stop");
        yield return new WaitForSeconds(2.0f);
        m_cardController.Container.TriggerEffect("deal_dealer_cards_display");
        // The dealer cards queued by StartNewDungeonCommon are played here, as the first deal
        // sequence.
        yield return DeckTamperer.Tamper(true, DeckTamperer.TamperType.FirstDealSequence);
        m_cardController.Container.TriggerEffect("deal_dealer_cards_enter");
        yield return new WaitForSeconds(1.0f);
        m_cardController.Container.TriggerEffect("torus_stop");
        m_cardController.Container.TriggerEffect("deal_land_cards_start");
        // Moves the cards out of the torus into their decks and destroys the tamper cards.
        yield return StartCoroutine(CardParticlesToDecks(a_setupData.TamperCards));
        m_cardController.Container.TriggerEffect("deal_land_cards_stop");
        m_cardController.Container.TriggerEffect("deal_display_challenge");

        // fill in reward deck
        if (dungeon.UseRewardDeck)
        {
            // Reward cards are taken only after the cards have landed, because FillRewardDeck
            // reads the typed decks and stockpiles.
            FillRewardDeck( false );
        }

        SortDecks();

        // Deal challenge card
        yield return StartCoroutine( ShowChallengeCard( challenge, false, string.Empty ) );
        // The callback runs when the challenge card reaches the player's challenge hand and cleans
        // up the challenge map.
        Card.Deal(challenge.Card, DeckManager.Instance.PlayerChallengeHand, 1.0f, (Card c, CardContainer cc) => { ChallengeMap.Instance.Cleanup(); });
		MusicManager.Instance.Replace( MapMusic );

        yield return StartCoroutine( Map.Instance.CreateNextMapLayout( dungeon, false, null ) );
        yield return StartCoroutine(challenge.InitDefaultEquipment(GameState_Map.FirstChallengeRun));
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Weapon );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Shield );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Armour );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Helm );
		// a_setupData.Transition must be non-null on this path, because Skip is read from it here.
		deckManager.ShowPlayerHand( a_setupData.Transition.Skip, false );

        startingDeckTransform.parent = startingDeckParent;
        startingDeckTransform.localPosition = startingDeckPosition;
        startingDeckTransform.localRotation = startingDeckRotation;
        startingDeckTransform.localScale = startingDeckScale;
	}

    /// <summary>
    /// Works on a copy of the torus container's cards, because RemoveCard changes the live list.
    /// Companion cards set up the companion hand, cards whose Id matches loadout data are
    /// activated, and all others are dealt to their typed decks.
    /// </summary>
    private IEnumerator CardParticlesToDecks(List<Card> a_tamperCards)
    {
        var challenge = Challenge.Instance;
        var cards = new List<Card>(m_cardController.Container.Cards);
        var cardsToDeal = new List<Card>();
        var cardsToActivate = new List<Card>();

        bool hasCompanionCard = false;
        foreach (Card card in cards)
        {
            if ( card is CompanionCard )
            {
                DeckManager.Instance.PlayerCompanionHand.Init(card as CompanionCard);
                m_cardController.RemoveCard(card);
                hasCompanionCard = true;
            }
            else if ( challenge.PlayerDeckData.LoadoutCardData.FirstOrDefault(c => c.Id == card.CardData.Id) != null)
            {
                cardsToActivate.Add(card);
            }
            else
            {
                cardsToDeal.Add(card);
            }
        }

        // Without a companion card, the companion hand is still set up, empty.
        if (!hasCompanionCard)
        {
            DeckManager.Instance.PlayerCompanionHand.Init();
        }
        
        // Activates one loadout card per frame, removing each from the torus as it goes.
        for (int i = 0; i < cardsToActivate.Count; i++)
        {
            cardsToActivate[i].LoadoutActivate();
            m_cardController.RemoveCard(cardsToActivate[i]);
            yield return null;
        }

        var dealData = new CardBatchDeal.Data();
        dealData.Cards = cardsToDeal;
        dealData.GetContainer = GetTargetDeck;
        dealData.Direction = CardBatchDeal.Direction.BackToFront;
		dealData.MaxTotalDuration = 2.5f;
        dealData.AccelerationRate = 0.98f;
        // Each card leaves the torus as it is dealt, over at most 2.5 seconds, working from back
        // to front.
        dealData.OnDealAction = (Card c) =>
        {
            m_cardController.RemoveCard(c);
        };

        CardBatchDeal outDeal = Card.Deal( dealData );
        while ( outDeal != null && !outDeal.Done )
        {
            yield return null;
        }

        // Walks backwards so RemoveAt never shifts entries not yet visited. Each card leaves its
        // container instantly before its GameObject is destroyed.
        for (int i = a_tamperCards.Count - 1; i >= 0; i--)
        {
            var c = a_tamperCards[i];
            c.Container.RemoveCard(c, 0f);
            Destroy(c.gameObject);
            a_tamperCards.RemoveAt(i);
        }

        // The controller is cleared and switched off after use. The next animated deal respawns
        // its particles and switches it back on.
        m_cardController.Cards.Clear();
        m_cardController.gameObject.SetActive(false);
    }

	/// <summary>
	/// Deals the challenge card to the container TokenManager gives for it. The optional effect
	/// trigger fires, and on the first run the code waits for the voice clip. Unless the setup says
	/// NoDeal, tokens are bet when the card can give tokens or the challenge has never been
	/// completed; otherwise the dealer plays its end animation. The code then waits one second.
	/// </summary>
	private IEnumerator ShowChallengeCard( Challenge a_challenge, bool a_isQuick, string a_audioTrigger )
	{
		CardContainer container = TokenManager.Instance.GetContainerForCard( a_challenge.Card, false );
		Card.DealData challengeDeal = new Card.DealData();
		challengeDeal.Card = a_challenge.Card;
		challengeDeal.ToContainer = container;
		Card.Deal(challengeDeal);
		if ( !string.IsNullOrEmpty( a_audioTrigger ) )
		{
			a_challenge.Card.TriggerEffect( a_audioTrigger );
		}
		if ( GameState_Map.FirstChallengeRun )
		{
			// wait for the fool deal audio to finish
			while ( Voice.Instance.CurrentClip != null )
			{
				yield return null;
			}
		}
		if ( !a_challenge.ChallengeSetup.NoDeal )
		{
			if ( a_challenge.Card.CanGiveTokens || a_challenge.Data.TimesCompleted == 0 )
			{
				if ( !GameState_Map.FirstChallengeRun )
				{
					Dealer.Instance.PlayAnimation( Dealer.Animation.DealDisplayToken );
				}
				yield return StartCoroutine(TokenManager.Instance.BetChallengeTokens( a_challenge ) );
			}
			else
			{
				Dealer.Instance.PlayAnimation( Dealer.Animation.DealEnd );
			}
			yield return new WaitForSeconds( 1.0f );
		}
	}

	/// <summary>
	/// Instant version of the deal. It distributes StartingDeck, switches to the map music, builds
	/// the map without waiting, activates the loadout cards, fills empty equipment slots and shows
	/// the player's hand straight away.
	/// </summary>
	private IEnumerator QuickDealDungeon( ITransition a_transition )
	{
		var challenge = Challenge.Instance;
        var dungeon = challenge.Dungeon;
        var deckManager = DeckManager.Instance;
        
		DistributeStartingDeckQuick( dungeon, a_transition );
		
        MusicManager.Instance.Replace( MapMusic );
      
        StartCoroutine(Map.Instance.CreateNextMapLayout(dungeon, true));
        List<CardData> loadoutData = challenge.PlayerDeckData.LoadoutCardData;
		for (int i = 0; i < loadoutData.Count; i++)
		{
			Card.Create( loadoutData[i], deckManager.StartingDeck, true );
		}

		yield return StartCoroutine( challenge.InitDefaultEquipment( GameState_Map.FirstChallengeRun ) );

		for ( int i = deckManager.StartingDeck.Cards.Count-1; i >= 0; i-- )
		{
			Card card = deckManager.StartingDeck.Cards[i];
			card.LoadoutActivate();
		}

		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Weapon, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Shield, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Armour, true );
		CheckAndCreateDefaultEquipment( Player.Instance.InventoryData, Equipment.EquipmentType.Helm, true );
        
		deckManager.StatHand.Init();
		deckManager.PlayerCompanionHand.Init();
		deckManager.ShowPlayerHand( true, false );
	}

	private void ModifyChallengeDeckCard( Card a_card, CardSet a_cardSet, bool a_dealersMark )
	{
		// The sort config comes from the source CardSet's GameObject. Sets without one leave the
		// copy unchanged.
		CardSortConfig config = a_cardSet.GetComponent<CardSortConfig>();
		if ( config != null )
		{
			config.ApplyConfig( a_card );
		}
		if ( a_dealersMark )
		{
			a_card.SetMark( CardManager.Instance.DealerCardMark );
		}
	}

	/// <summary>
	/// Deals every StartingDeck card to its typed deck with zero duration and interval. It copies
	/// missing stockpile cards, fills the reward deck quickly if the dungeon uses one, and then
	/// sorts the decks.
	/// </summary>
	private void DistributeStartingDeckQuick( Dungeon a_dungeon, ITransition a_transition )
	{
		var cardContainer = DeckManager.Instance.StartingDeck;
		// A snapshot, so the deal can take cards out of StartingDeck while the list is being read.
		var cards = new List<Card>(cardContainer.Cards);

		var dealData = new CardBatchDeal.Data();
		dealData.Cards = cards;
		dealData.GetContainer = GetTargetDeck;
		dealData.MaxTotalDuration = 0.0f;
		dealData.Direction = CardBatchDeal.Direction.BackToFront;
		dealData.Transition = a_transition;
        dealData.Duration = 0f;
        dealData.Interval = 0f;

		Card.Deal(dealData);

		foreach ( DeckBuilderMode mode in DeckBuilder.Instance.AllModes )
		{
			if ( mode.UseStockpileCards )
			{
				foreach ( Card card in mode.StockpileCards )
				{
					if ( !mode.Source.Any( c => c.Id == card.CardData.Id ) )
					{
						Card.Create( card, DeckManager.Instance.GetStockpileDeck( card.CardType ), true );
					}
				}
			}
		}

		if (a_dungeon.UseRewardDeck)
		{
			FillRewardDeck(true);
		}

		SortDecks();
	}

	/// <summary>
	/// Picks the destination deck from the card's type. An Encounter card that is the current
	/// challenge's campfire card goes to CampfireDeck. Challenge cards go to TokenManager's
	/// container, and Trial and Adventure share TrialDeck. Any other type throws, which ends the
	/// deal or coroutine that asked.
	/// </summary>
	private CardContainer GetTargetDeck( Card a_card )
	{
		var deckMgr = DeckManager.Instance;
        switch (a_card.CardType)
        {
			case CardType.Encounter:
				if (Challenge.Instance != null && Challenge.Instance.CampfireCard == a_card)
				{
					return deckMgr.CampfireDeck;
				}
				return deckMgr.EncounterDeck;
            case CardType.Monster:
                return deckMgr.MonsterDeck;
            case CardType.Companion:
                return deckMgr.CompanionDeck;
            case CardType.Equipment:
                return deckMgr.EquipmentDeck;
            case CardType.Gain:
                return deckMgr.GainDeck;
            case CardType.Blessing:
                return deckMgr.BlessingDeck;
            case CardType.Curse:
                return deckMgr.CurseDeck;
            case CardType.Pain:
                return deckMgr.PainDeck;
			case CardType.Challenge:
				return TokenManager.Instance.GetContainerForCard( a_card, false );
			case CardType.Trial:
			case CardType.Adventure:
               return deckMgr.TrialDeck;
            default:
                throw new ArgumentOutOfRangeException();
        }
	}

	/// <summary>
	/// Sorts nine decks. CompanionDeck and CampfireDeck are not among them.
	/// </summary>
	private void SortDecks()
	{
        DeckManager m = DeckManager.Instance;
        m.EncounterDeck.Sort();
        m.MonsterDeck.Sort();
        m.EquipmentDeck.Sort();
        m.GainDeck.Sort();
        m.BlessingDeck.Sort();
        m.CurseDeck.Sort();
		m.PainDeck.Sort();
		m.TrialDeck.Sort();
        m.RewardDeck.Sort();
	}

	/// <summary>
	/// Acts only when nothing of this equipment type is equipped. It collects the non-null Default
	/// reserve cards of that category and picks one at random. If that one can be equipped, it
	/// leaves the reserve and is equipped with a 0.5 second delay, or none when quick. If the
	/// chosen card cannot be equipped, nothing is equipped, even if another candidate could be.
	/// </summary>
	private void CheckAndCreateDefaultEquipment( Inventory.Data a_inventoryData, Equipment.EquipmentType a_equipmentType, bool a_quick = false )
	{
		if ( Inventory.GetEquippedCard( a_inventoryData, a_equipmentType ) == null )
		{
			List<EquipmentCard> equipment = new List<EquipmentCard>();
			for ( int i = 0; i < a_inventoryData.Reserve.Count; i++ )
			{
				EquipmentCard card = a_inventoryData.Reserve[i];
				if ( card != null && card.CardData.Default && card.EquipmentCategory == a_equipmentType )
				{
					equipment.Add( card );
				}
			}
			if ( equipment.Count > 0 )
			{
				// The int overload of Random.Range excludes its maximum, so with 3 candidates the
				// index is 0, 1 or 2.
				EquipmentCard card = equipment[UnityEngine.Random.Range( 0, equipment.Count )];
				if ( card.CanEquip )
				{
					PlayerEquipment.Unreserve( card );
					float delay = a_quick ? 0.0f : 0.5f;
					PlayerEquipment.Equip( card, null, delay );
				}
			}
		}
	}

	/// <summary>
	/// Moves Platinum encounter and equipment cards, from both the stockpiles and the decks, into
	/// the reward deck, along with Premium blessings. The reward deck is then cached for analytics.
	/// </summary>
	private void FillRewardDeck( bool a_quick )
	{
		DeckManager deckManager = DeckManager.Instance;

		// Check everything else, grab premiums
		FillRewardDeck( deckManager.EncounterStockpile, c => c.Rarity == CardRarity.Platinum, a_quick );
		FillRewardDeck( deckManager.EncounterDeck, c => c.Rarity == CardRarity.Platinum, a_quick );
		FillRewardDeck( deckManager.EquipmentStockpile, c => c.Rarity == CardRarity.Platinum, a_quick );
		FillRewardDeck( deckManager.EquipmentDeck, c => c.Rarity == CardRarity.Platinum, a_quick );
		// Every card in BlessingDeck is cast to ModifierCard for this check.
		FillRewardDeck( deckManager.BlessingDeck, c => (c as ModifierCard).Premium, a_quick );

		Analytics.CacheRewardDeck();
	}

	/// <summary>
	/// A null condition takes every card. Matches are gathered first so the container is not
	/// changed while it is being read. If nothing matches, no deal is made. Quick mode deals with
	/// zero duration.
	/// </summary>
	private void FillRewardDeck( CardContainer a_cardContainer, Func<Card, bool> a_condition, bool a_quick )
	{
		List<Card> cards = new List<Card>();
		for ( int i = 0; i < a_cardContainer.Cards.Count; i++ )
		{
			Card card = a_cardContainer.Cards[i];
			if ( a_condition == null || a_condition( card ) )
			{
				cards.Add( card );
			}
		}

		if ( cards.Count > 0 )
		{
			var batchDealData = new CardBatchDeal.Data();
            batchDealData.Cards = cards;
            batchDealData.ToContainer = DeckManager.Instance.RewardDeck;
			if (a_quick)
			{
				batchDealData.MaxTotalDuration = 0;
				batchDealData.Duration = 0;
			}
            Card.Deal(batchDealData);
		}

	}
}
