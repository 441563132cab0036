/*
 * Runs an encounter card through its life on the map: it is revealed, activated, and then returned
 * to its slot or discarded. Activation either deals the card into the encounter container, waits
 * for the encounter prefab, runs it and cleans up afterwards, or just reveals the card in place
 * when no prefab load starts. Both paths end in two post-encounter events and then EndActivate.
 * Save and Load carry the runtime state: activation count, revealed flag, repeat state, hide flags
 * and the discard flag. Token and shard appearance fall back to the referenced cards, with guards
 * that stop a call from re-entering itself.
 */
using Fentera.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class EncounterCard : Card, IEncounterSource
{
    public static readonly int MaxFameRating = 3;

    [SerializeField] private Fentera.Data.EncounterCardData m_cardData;
    /// <summary>
    /// Asset bundle link to the encounter prefab. It is passed with m_encounterPrefabLoad to
    /// StartPrefabLoad, WaitForPrefabLoad and ResolveEncounterPrefab.
    /// </summary>
    [SerializeField][AssetBundleLink(typeof(Encounter), "encounters", true)] private string m_encounter;
    [SerializeField] private DesignData m_designData;
    /// <summary>
    /// Only CanRepeat and ModifiedCanRepeat make CanRepeat true. The other two values mark the card
    /// Complete after its first activation.
    /// </summary>
    [SerializeField] RepeatableStateType m_repeatable = RepeatableStateType.CantRepeat;
    /// <summary>
    /// Used only when the base class gives no sting name. It is lowercased into a "sting_" name.
    /// </summary>
    [SerializeField] private StingType m_sting;
    [SerializeField] private int m_fameRating;
    /// <summary>
    /// ReferencedCards filters this list through the exclusion list below, but GetCards does not.
    /// </summary>
    [SerializeField] private CardLink[] m_referencedCards;
    /// <summary>
    /// Entries are matched to m_referencedCards by AssetGuid only.
    /// </summary>
    [SerializeField][FormerlySerializedAs("m_tokenAppearanceExclusionList")] private CardLink[] m_referencedCardsExclusionList;
    /// <summary>
    /// HasActionTask checks these configured types by assignability. No task instances are created
    /// here.
    /// </summary>
    [SerializeField] private SerializableSystemType[] m_taskTypes;
    /// <summary>
    /// When set, it fires as the encounter starts, and a fixed stop effect fires when the encounter
    /// ends. When empty, neither effect fires.
    /// </summary>
    [SerializeField] private string m_musicTrigger;
    /// <summary>
    /// Entries are matched against a companion by bitwise AND, so one entry can serve several
    /// companion types.
    /// </summary>
    [SerializeField] private CompanionVoiceClip[] m_companionVoiceClips;
    [SerializeField] bool m_fullColour;

    private bool m_revealed;
    private bool m_hasBeenDiscarded;
    private int m_activationCount;
    /// <summary>
    /// Set while GetTokenAppearance walks the referenced cards, so a chain that leads back to this
    /// card returns null instead of recursing without end.
    /// </summary>
    private bool m_reentrantTokenAppearance;
    /// <summary>
    /// Same guard as above, for GetShardAppearance.
    /// </summary>
    private bool m_reentrantShardAppearance;
    private bool m_hideToken;
    private bool m_hideShard;

    /// <summary>
    /// When true, Return discards the card instead of putting it back into the active map slot. It
    /// is also saved and loaded.
    /// </summary>
    private bool m_discardOnComplete;
    public bool DiscardOnComplete
    {
        set { m_discardOnComplete = value; }
        get { return m_discardOnComplete; }
    }
    
    public delegate void EncounterCardDelegate( EncounterCard a_encounterCard );

    /// <summary>
    /// Invoked after Reveal sets the flag and at the end of Return, so listeners can refresh how
    /// the card looks.
    /// </summary>
    public EncounterCardDelegate OnUpdateRevealedAppearance;

    public void UpdateRevealedAppearance()
    {
        if (OnUpdateRevealedAppearance != null)
        {
            OnUpdateRevealedAppearance(this);
        }
    }

    public override CardData CardData
    {
        get { return m_cardData; }
        // The as-cast stores null when the value is not an EncounterCardData.
        protected set { m_cardData = value as Fentera.Data.EncounterCardData; }
    }

    public override CardType CardType
    {
        get { return global::CardType.Encounter; }
    }

    public override bool AlwaysSeen 
    {
        get { return false; }
    }

    protected virtual Transform EncounterSpawn
    {
        get { return LevelManager . Instance . CurrentLevel . PlayerSpawn; }
    }

    public string Id
    {
        get { return CardData.Id; }
    }

    public DesignData Design
    {
        get { return m_designData; }
    }

    public bool CanRepeat
    {
        get { return ( m_repeatable == RepeatableStateType.ModifiedCanRepeat || m_repeatable == RepeatableStateType.CanRepeat ); }
    }

    public RepeatableStateType Repeatable
    {
        set { m_repeatable = value; }
    }

    public bool Revealed
    {
        get { return m_revealed; }
    }

    public bool HideToken
    {
        get { return m_hideToken; }
        set { m_hideToken = value; }
    }

    public bool HideShard
    {
        get { return m_hideShard; }
        set { m_hideShard = value; }
    }

    public bool CanOverrideRepeat
    {
        // True when any configured task type is a RepeatEncounterOverrideTask or derives from it.
        get { return HasActionTask<RepeatEncounterOverrideTask>(); }
    }

    public bool IsTransitionCard
    {
        get { return HasActionTask<ITransitionCardTask>(); }
    }

    public int ActivationCount
    {
        get { return m_activationCount; }
    }

    public int FameRating
    {
        get { return m_fameRating; }
    }

    public bool IsAdvancementCard
    {
        // Kept in m_cardData, not in the fields that Save writes below.
        get { return m_cardData.IsAdvancementCard; }
        set { m_cardData.IsAdvancementCard = value; }
    }

    public override System.Type ActivationConfigType 
    {
        get { return typeof( EncounterCardActivationConfig ); } 
    }

    public Encounter EncounterPrefab
    {
        // Resolved on every read from the link and the load handle, so callers before the load has
        // finished may get null.
        get { return Encounter . ResolveEncounterPrefab( m_encounter, m_encounterPrefabLoad, this ); }
    }

    public string EncounterAssetBundleLink
    {
        get { return m_encounter; }
    }

    public bool FullColour
    {
        get { return m_fullColour; }
    }

    public override string Sting
    {
        get
        {
            // A non-empty base sting wins. Otherwise the enum name is lowercased, so StairsSpecial
            // gives "sting_stairsspecial".
            var sting = base . Sting;
            if ( !string . IsNullOrEmpty( sting ) )
                return sting;
            return "sting_" + m_sting . ToString() . ToLower();
        }
    }

    /// <summary>
    /// Lazily yields referenced cards that are not excluded and whose link resolves to a card.
    /// </summary>
    public IEnumerable<Card> ReferencedCards
    {
        get
        {
            if ( m_referencedCards != null )
            {
                foreach ( var referencedCard in m_referencedCards )
                {
                    if (IsCardReferenceExcluded(referencedCard))
                        continue;
                    
                    var card = referencedCard . Resolve();
                    if ( card != null )
                        yield return card;
                }
            }
        }
    }    

    public void IncreaseActivationCount()
    {
        m_activationCount++;
    }

    public bool Complete
    {
        // For example, one activation with CanRepeat true gives false, while one activation with
        // CantRepeat gives true.
        get { return m_activationCount > 0 && !CanRepeat; }
    }

    public override IEnumerable<Keyword> Keywords
    {
        get
        {
            foreach ( var keyword in base . Keywords )
                yield return keyword;
        }
    }    

    /// <summary>
    /// Options for the static Reveal. Every member other than Cards may stay null or keep its
    /// default.
    /// </summary>
    public class RevealData
    {
        public IEnumerable< EncounterCard > Cards;
        public Func< CardContainer, string > GetFlightPath;
        public Action< CardContainer > OnReposition;
        public Func< CardContainer, string > GetContainerEffect;
        public Action< IEnumerable< Card > > Callback;

        /// <summary>
        /// Passed as the reposition duration for the batch move.
        /// </summary>
        public float Duration = 0.5f;
        /// <summary>
        /// When true, MaxDelay becomes 0.5 seconds, so containers are moved with delays between 0
        /// and 0.5 seconds.
        /// </summary>
        public bool AutoDelay = true;
    }

    /// <summary>
    /// Only cards not yet revealed are flipped and passed to the callback, so a batch that is all
    /// revealed already yields an empty list. Their containers are collected once each, by
    /// reference, and hidden map slots are skipped.
    /// </summary>
    public static void Reveal( RevealData a_data )
    {
        var revealedCards = new List< Card >();
        var containers = new List< CardContainer >();
        foreach ( var card in a_data . Cards )
        {
            if ( !card . Revealed )
            {
                card . Reveal();
                revealedCards . Add( card );

                var slot = card . Container as MapLayoutSlot;
                if ( ( slot == null || !slot . Hidden ) && !containers . ContainsRef( card . Container ) )
                    containers . Add( card . Container );
            }
        }

        if ( containers.Count > 0 )
        {
            var delay = 0.0f;
            if ( a_data . AutoDelay && containers . Count > 0 )
                delay = 0.5f;

            CardContainer.RepositionCards( new BatchRepositionCardsProcess.Data
            {
                Containers = containers,
                Duration = a_data . Duration,
                MinDelay = 0.0f,
                MaxDelay = delay,
                GetFlightPath = a_data . GetFlightPath,
                OnReposition = a_data . OnReposition,
                GetContainerEffect = a_data . GetContainerEffect,
                Callback = () => OnRevealReposition( revealedCards, a_data . Callback )
            } );
        }
        else if ( a_data . Callback != null )
        {
            // No container needed moving, so the callback runs at once and the reveal event is not
            // triggered on this path.
            a_data . Callback( revealedCards );
        }
    }

    private static void OnRevealReposition( List< Card > a_revealedCards, Action< IEnumerable< Card > > a_callback )
    {
        // The revealed event fires with a null agent once repositioning is done. The caller's
        // callback runs only after the event's own callback.
        Fentera . EventManager . Trigger< Fentera . CardEventOnEncounterCardRevealed >( NodeCanvas.Framework.Agent.Null, ( a ) => OnRevealRepositionComplete( a_revealedCards, a_callback ) );
    }

    private static void OnRevealRepositionComplete( List< Card > a_revealedCards, Action< IEnumerable< Card > > a_callback )
    {
        if ( a_callback != null )
            a_callback( a_revealedCards );
    }

    public override CardData Save()
    {
        // Starts from the base card's saved data and adds the encounter's runtime state.
        // Repeatable is stored as its int value.
        var saveData = new Fentera.Data.EncounterCardData( base . Save() );
        saveData . ActivationCount = ActivationCount;
        saveData . Revealed = Revealed;
        saveData . Repeatable = ( int )m_repeatable;
        saveData . HideToken = HideToken;
        saveData . HideShard = HideShard;
        saveData . DiscardOnComplete = m_discardOnComplete;

        return saveData;
    }

    public override void Load( CardData a_data )
    {
        base . Load( a_data );

        var cardData = a_data as Fentera.Data.EncounterCardData;
        if ( cardData != null )
        {
            m_activationCount = cardData . ActivationCount;
            HideToken = cardData . HideToken;
            HideShard = cardData . HideShard;
            // Casts the stored int back to the enum, as Save wrote it.
            Repeatable = ( RepeatableStateType )cardData . Repeatable;

            // Goes through the private Reveal, so listeners get an appearance update. A saved
            // false leaves m_revealed unchanged.
            if ( cardData . Revealed )
                Reveal();

            m_discardOnComplete = cardData . DiscardOnComplete;
        }
    }    

    public override Fentera.Data.CardData CloneCardData( Fentera.Data.CardData a_data )
    {
        return new Fentera.Data.EncounterCardData( a_data );
    }

    [Serializable]
    public class CompanionVoiceClip
    {
        public CompanionType Companion;
        public VoiceClip Clip;
    }

    /// <summary>
    /// a_index counts matching entries only. With entries [A for X, B for Y, C for X] and companion
    /// X, index 1 returns C. It returns null when there are too few matches.
    /// </summary>
    public VoiceClip GetCompanionVoiceClip( Companion a_companion, int a_index )
    {
        var i = 0;
        var companion = a_companion . CompanionType;
        foreach ( var companionVoiceClip in m_companionVoiceClips )
        {
            if ( ( companionVoiceClip . Companion & companion ) != 0 )
            {
                if ( i++ == a_index )
                    return companionVoiceClip . Clip;
            }
        }

        return null;
    }

    public override IEnumerable< Card > GetCards()
    {
        foreach ( var baseCard in base . GetCards() )
            yield return baseCard;

        // Yields every resolved reference, including those on the exclusion list.
        foreach ( var referencedCard in m_referencedCards . Resolve() )
        {
            if ( referencedCard != null )
                yield return referencedCard;
        }
    }

    protected override IEnumerable< ITaskHolderProxy > EnumerateTaskHolderProxies()
    {
        foreach ( var proxy in base . EnumerateTaskHolderProxies() )
            yield return proxy;

        // The encounter prefab, once it resolves, adds its tasks to the card's own.
        var encounterPrefab = EncounterPrefab;
        if ( encounterPrefab != null )
            yield return encounterPrefab;
    }

    protected override IEnumerable<ICardHolderProxy> EnumerateCardHolderProxies()
    {
        foreach ( var proxy in base . EnumerateCardHolderProxies() )
            yield return proxy;

        // The prefab also counts as a card holder, so cards it holds are found through this card.
        var encounterPrefab = EncounterPrefab;
        if ( encounterPrefab != null )
            yield return encounterPrefab;
    }

    /// <summary>
    /// Two paths. When a prefab load starts, the card runs a full encounter. Otherwise it only
    /// plays a reveal in place, counts the activation and goes straight to the post-encounter
    /// events.
    /// </summary>
    protected override void OnActivate( Action< Card > a_callback )
    {
        if ( Encounter . StartPrefabLoad( m_encounter, m_encounterPrefabLoad ) )
        {
            // Reset to true at the start of each activation. OnDiscard clears it if the card is
            // discarded during the activation, so the card is not returned afterwards.
            m_returnAfterActivate = true;

            UISelection . BlockSelection( Selectable );
            var container = DeckManager . Instance . EncounterContainer;

            FlightPath flightPath = null;

            // A non-empty encounter stack means this encounter interrupts another one: it uses the
            // interrupt flight path and does not push the menu again. The menu is removed only
            // when the stack is empty, at the end.
            if ( Encounter.EncounterStack.Count > 0 )
                flightPath = CardTableManager . Instance . EncounterInterruptFlightPath;
            else
                MenuManager . Instance . Push( MenuManager . Instance . EncounterMenu );

            Deal( new DealData
            {
                Card = this,
                ToContainer = container,
                FlightPath = flightPath,
                Callback = ( c, cc ) => OnActivate_EncounterArrived( a_callback )
            } );
        }
        else
        {
            // Map slots play the reveal animation when repositioned. Each container's effect comes
            // from its CardPositionFlightPath.
            Reveal( new RevealData
            {
                Cards = new[] { this },
                OnReposition = PlayEmptyRevealAnim,
                GetContainerEffect = ( cc ) => cc . CardPositionFlightPath,
                Callback = ( c ) => OnActivate_EmptyRevealed( c, a_callback )
            } );
        }
    }

    void OnActivate_PostEncounter( Action<Card> a_callback )
    {
        // First event of the post-encounter chain, with this card as the agent.
        // CardEventPostEncounter fires next, then EndActivate.
        Fentera . EventManager . Trigger< Fentera . SimpleEventPostEncounter >( NodeCanvas . Framework . Agent . Make( this ), ( a ) => OnActivate_PostEncounterCardEvent( a_callback ) );
    }

    void OnActivate_PostEncounterCardEvent( Action< Card > a_callback )
    {
        Fentera . EventManager . Trigger< Fentera . CardEventPostEncounter >( NodeCanvas . Framework . Agent . Make( this ), ( a ) => OnActivate_End( a_callback ) );
    }

    void OnActivate_End( Action< Card > a_callback )
    {
        EndActivate( a_callback );
    }

    void OnActivate_EncounterArrived( Action< Card > a_callback )
    {
        Reveal( new RevealData
        {
            Cards = new[] { this },
            Callback = ( c ) => OnActivate_EncounterReveal( c, a_callback )
        } );

        // The sting plays as soon as the reveal starts, without waiting for it to finish.
        TriggerSting( Sting );
    }

    void OnActivate_EncounterReveal( IEnumerable< Card > a_revealedCards, Action< Card > a_callback )
    {
        StartCoroutine( OnActivate_EncounterWaitAndStart( a_callback ) );
    }

    System.Collections.IEnumerator OnActivate_EncounterWaitAndStart( Action< Card > a_callback )
    {
        // Control does not go on until the prefab in m_encounterPrefabLoad has loaded, so
        // EncounterPrefab below can resolve.
        yield return StartCoroutine( Encounter . WaitForPrefabLoad( m_encounterPrefabLoad ) );     // wait for encounter prefab to load

        if ( !string . IsNullOrEmpty( m_musicTrigger ) )
            TriggerEffect( m_musicTrigger );

        // Waits out any voice text still playing before the encounter appears.
        var delayEncounterForVoice = Voice . Instance . CalculateTextDelay();
        if ( delayEncounterForVoice > 0 )
            yield return new WaitForSeconds( delayEncounterForVoice );

        //begin encounter
        var encounter = UnityEngine.Object.Instantiate( EncounterPrefab );
        // The instance is attached to the encounter panel before Begin is called on it.
        CardTableManager . Instance . EncounterPanel . AttachEncounter( encounter );

        encounter . Begin( this, () => OnActivate_EncounterEnd( encounter, a_callback ) );
    }

    void OnActivate_EncounterEnd( Encounter a_encounter, Action< Card > a_callback )
    {
        // Counted before cleanup, so Complete is already true during the steps that follow when
        // the card cannot repeat.
        IncreaseActivationCount();

        if ( !string . IsNullOrEmpty( m_musicTrigger ) )
            TriggerEffect( "encounter_music_stop" );

        CardTableManager . Instance . EncounterPanel . DetachEncounter( a_encounter );

        //lose all bets        
        UISelection . BlockSelection( Map . Instance . SelectableGroup );
        // Bets are resolved only after the display container has finished discarding.
        DeckManager . Instance . DisplayContainer . DiscardAll( () => OnActivate_EncounterLoseBet( a_callback ) );

        // Destroyed right after detaching, without waiting for the discard callback above.
        UnityEngine.Object.Destroy( a_encounter . gameObject );
    }

    private void OnActivate_EncounterLoseBet( Action<Card> a_callback )
    {
        // At most one bet is lost, and a token bet takes precedence over a shard bet. Every branch
        // ends in OnActivate_EncounterReturnCards.
        if ( TokenManager . Instance . HasBet )
            StartCoroutine( TokenManager . Instance . LoseBet( () => OnActivate_EncounterReturnCards( a_callback ) ) );

        else if ( ShardManager . Instance . HasBet )
            StartCoroutine( ShardManager . Instance . LoseBet( () => OnActivate_EncounterReturnCards( a_callback ) ) );

        else
            OnActivate_EncounterReturnCards( a_callback );
    }

    void OnActivate_EncounterReturnCards( Action< Card > a_callback )
    {
        // Spawner cards are returned from both the enemy and friendly containers before this card
        // moves.
        DeckManager . Instance . ReturnSpawnerCards( DeckManager . Instance . EnemyContainer );
        DeckManager . Instance . ReturnSpawnerCards( DeckManager . Instance . FriendlyContainer );

        // False means the card was discarded during the encounter, so it is not moved again. The
        // flag is then restored for the next activation.
        if ( m_returnAfterActivate )
            Return( ( c, cc ) => OnActivate_EncounterComplete( a_callback ) );
        else
        {
            m_returnAfterActivate = true;
            OnActivate_EncounterComplete( a_callback );
        }
    }

    void OnActivate_EncounterComplete( Action< Card > a_callback )
    {
        // Matches the menu push in OnActivate, which happens only for an encounter that is not
        // nested.
        if ( Encounter.EncounterStack.Count == 0 )
            MenuManager . Instance . RemoveMenu( MenuManager . Instance . EncounterMenu );

        OnActivate_PostEncounter( a_callback );
    }

    void OnActivate_EmptyRevealed( IEnumerable< Card > a_revealedCards, Action< Card > a_callback )
    {
        IncreaseActivationCount();

        OnActivate_PostEncounter( a_callback );
    }

    void PlayEmptyRevealAnim( CardContainer a_container )
    {
        if ( a_container is MapLayoutSlot )
            ( a_container as MapLayoutSlot ) . PlayRevealAnimation( CardManager . Instance . CardRevealData );
    }

    /// <summary>
    /// The campfire card always goes back to the campfire deck, whatever the discard flags say. Any
    /// other card goes to the active encounter slot unless the card's own flag or its activation
    /// config asks for a discard. The engagement is recorded only in the slot case.
    /// </summary>
    public void Return( Action< Card, CardContainer > a_callback )
    {
        CardContainer container = null;
        if ( this == Challenge . Instance . CampfireCard )
            container = DeckManager . Instance . CampfireDeck;
        else
        {
            var map = Map . Instance;
            var slot = map . ActiveEncounterSlot;
            var encounterConfig = ActivationConfig as EncounterCardActivationConfig;
            if ( !m_discardOnComplete && ( encounterConfig == null || !encounterConfig . DiscardOnComplete ) )
            {
                container = slot;
                map . RecordEncounterCardEngage( this );
            }
        }

        if ( container != null )
            Deal( this, container, a_callback );
        else
            Discard( this, a_callback );

        UpdateRevealedAppearance();
    }

    public override TokenAppearance GetTokenAppearance()
    {
        if ( HideToken )
            return null;

        // A nested call that reaches this card while the outer call is still running gets null.
        if ( m_reentrantTokenAppearance )
            return null;
        
        m_reentrantTokenAppearance = true;

        var tokenAppearance = base.GetTokenAppearance();
        if ( tokenAppearance == null )
        {
            foreach ( var card in ReferencedCards )
            {
                // Challenge, equipment and companion cards never lend this card their token
                // appearance.
                if ( card is ChallengeCard || card is EquipmentCard || card is CompanionCard )
                    continue;

                tokenAppearance = card . GetTokenAppearance();
                if ( tokenAppearance != null )
                {
                    // The first referenced card with an appearance wins, and its owner is recorded
                    // as this card's owner.
                    m_tokenAppearanceOwner = card . TokenAppearanceOwner;
                    break;
                }
            }
        }

        // The owner is cleared when nothing was found, so an owner from an earlier call is not
        // kept.
        if ( tokenAppearance == null)
            m_tokenAppearanceOwner = string . Empty;

        m_reentrantTokenAppearance = false;

        return tokenAppearance;
    }

    public delegate void TokenSpriteRefreshHandler(Card a_card);

    public override TokenAppearance GetShardAppearance()
    {
        if ( HideShard )
            return null;

        if ( m_reentrantShardAppearance )
            return null;
        
        m_reentrantShardAppearance = true;

        var tokenAppearance = base . GetShardAppearance();
        if ( tokenAppearance == null )
        {
            foreach ( var card in ReferencedCards )
            {
                // Unlike the token search, companion cards may lend a shard appearance here.
                if ( card is ChallengeCard || card is EquipmentCard )
                    continue;

                tokenAppearance = card.GetShardAppearance();
                if ( tokenAppearance != null )
                {
                    m_shardAppearanceOwner = card . ShardAppearanceOwner;
                    break;
                }
            }
        }

        // Cleared when no shard appearance was found, as in the token search.
        if ( tokenAppearance == null)
            m_shardAppearanceOwner = string . Empty;

        m_reentrantShardAppearance = false;

        return tokenAppearance;
    }
    
    /// <summary>
    /// A null exclusion list excludes nothing. The first matching AssetGuid ends the loop.
    /// </summary>
    private bool IsCardReferenceExcluded(CardLink cardLink)
    {
        bool bExclude = false;
        
        if (m_referencedCardsExclusionList != null)
        {
            foreach (var exclusionLink in m_referencedCardsExclusionList)
            {
                if (exclusionLink.AssetGuid == cardLink.AssetGuid)
                {
                    bExclude = true;
                    break;
                }
            }
        }
        
        return bExclude;
    }

    protected override void OnDiscard()
    {
        base . OnDiscard();

        // A non-null ActivationOwner means the discard happens during an activation. Clearing the
        // flag stops OnActivate_EncounterReturnCards from returning the card.
        if ( ActivationOwner != null )
            m_returnAfterActivate = false;

        // Clears the activation count and the revealed flag, so a discarded card that comes back
        // counts as new and hidden.
        ResetState();
    }
    
    public bool InheritsAppearanceFrom( EncounterCard a_card )
    {
        // Compares the owner values that GetTokenAppearance records, by string equality.
        return TokenAppearanceOwner == a_card . TokenAppearanceOwner;
    }

    public bool InheritsShardAppearanceFrom( EncounterCard a_card )
    {
        return ShardAppearanceOwner == a_card . ShardAppearanceOwner;
    }

    public void ResetState()
    {
        m_activationCount = 0;
        // Unlike Reveal, this does not raise OnUpdateRevealedAppearance.
        m_revealed = false;
    }

    public bool HasActionTask< T >()
    {
        var type =  typeof( T );
        // A null task list gives false. For example, a configured subclass of T counts as a match.
        return m_taskTypes != null && m_taskTypes . Any( t => type . IsAssignableFrom( t . SystemType ) );
    }

    private void Reveal()
    {
        m_revealed = true;
        UpdateRevealedAppearance();
    }

    public override IEnumerable< IVoiceClip > VoiceClips
    {
        get 
        { 
            foreach ( var clip in base . VoiceClips )
                yield return clip;

            // Yields the clip of each companion entry after the base clips.
            foreach ( var clip in m_companionVoiceClips )
                yield return clip.Clip;
        }
    }

    public override IEnumerable< IValidatable > Validatables
    {
        get 
        {
            // Only the encounter prefab is yielded, and only when it resolves.
            var encounterPrefab = EncounterPrefab;
            if ( encounterPrefab != null )
                yield return encounterPrefab;
        }
    }

    [Serializable]
    public class DesignData
    {
        /// <summary>
        /// Values are powers of two, so several types can be combined. Story plus Challenge is
        /// stored as 6.
        /// </summary>
        [EnumFlag]
        public DesignType Types;
        public DesignOwner Owner;
        public DesignState State;
    }

    public enum RepeatableStateType
    {
        CantRepeat,
        CanRepeat,
        ModifiedCantRepeat,
        ModifiedCanRepeat
    }

    public enum StingType
    {
        Neutral,
        Lucky,
        Event,
        Chance,
        Combat,
        Dire,
        Misery,
        Stairs,
        Boss,
        Shop,
        Positive,
        Silent,
        Campfire,
        StairsSpecial
    }
    
    public enum DesignType
    {
        Utility = 1,
        Story = 2,
        Challenge = 4,
        Other = 8,
        Nested = 16
    }

    public enum DesignOwner
    {
        None,
        Anna,
        Cade,
        Courtney,
        Liam,
        Olga,
        Lee
    }

    public enum DesignState
    {
        Idea,
        Draft,
        ReadyForDesignReview,
        DesignReviewed,
        ReadyForTextReview,
        TextReviewed,
        Done
    }

    public override void Validate( UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null )
    {
        base.Validate( a_context, a_failCallback );

        // A brimstone card with no brimstone art is reported through the fail callback. Without a
        // callback the failure is silent.
        if( Rarity == CardRarity.Brimstone && string.IsNullOrEmpty( BrimstoneCardArt ) )
        {
            var message = "EncounterCard set to brimstone and is missing brimstone card art";
            if ( a_failCallback != null )
                a_failCallback( this, message );
        }
    }    

    /// <summary>
    /// Load handle for this card's encounter prefab, used by both activation and prefab resolution.
    /// </summary>
    private Encounter.PrefabLoad m_encounterPrefabLoad = new Encounter.PrefabLoad();
    /// <summary>
    /// Starts true, so a card that has never been activated is returned after its first encounter.
    /// </summary>
    private bool m_returnAfterActivate = true;
}
