/*
 * Defines the abstract base for every card object: static helpers create card instances, move them
 * between containers, discard or banish them, and run activation; instance members handle display,
 * saving and loading, and the tasks and cards a card refers to. Creation instantiates the
 * registered prefab, loads its CardData, initialises the blackboard and either adds the card to a
 * container or builds its visual template. Movement always goes through a DealData: the card is
 * removed from its old container and added to the new one, and discards and banishes first pass
 * through ReleaseFromPlayer. Activation passes through a CardEventOnModifyActivateCard event, the
 * owner's CardProcessor and two pairs of begin and end events, and a subclass must call
 * EndActivate to finish it. Static state shared by all cards includes the registry of created
 * instances, the activation stack, LastActivatedCard and the list of batch deals, and StaticReset
 * clears only the last two.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using Random = System.Random;
using System.Collections;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;
using System.Linq;

/// <summary>
/// The card is its own ICardHolder, and through it the card's alias is reported. It is also its own
/// IStatModSource, and StatModSource returns the card itself.
/// </summary>
public abstract class Card : MonoBehaviour
                           , IStringLibraryOwner
                           , IStatModSource
                           , ISerializationCallbackReceiver
                           , IKeywordOwner
                           , IAsset
                           , IVoiceClipOwner
                           , ILanguageObserver
                           , ICardHolder
                           , IValidatable
{
    /// <summary>
    /// Base rarity. Rarity returns this value unless CardData.OverrideRarity is zero or greater.
    /// </summary>
    [SerializeField]
    private CardRarity                  m_rarity = CardRarity.Common;
    [SerializeField]
    [AssetBundleLink(typeof(Texture), "cardart", false)]
    private string                      m_cardArt;
    [SerializeField]
    [AssetBundleLink(typeof(Texture), "cardart", false)]
    private string                      m_brimstoneCardArt;
    /// <summary>
    /// Exposed unchanged through PinnedTip.
    /// </summary>
    [SerializeField]   
    private StringLink                  m_pinnedTip = null;
    [SerializeField]   
    private TokenOwner                  m_tokenOwner;
    [SerializeField]
    private AddonContent                m_addonContent;
    /// <summary>
    /// Upper bound on m_containerHistory. AddToContainerHistory drops the oldest entry once the
    /// count goes over it, so with 10 the eleventh entry pushes out entry 0.
    /// </summary>
    [SerializeField]
    private int                         m_maxContainerHistoryLength = 10;
    [SerializeField]
    private List<Keyword>               m_keywords = new List<Keyword>();
    [SerializeField]
    private List<CardTrait>             m_cardTraits = new List<CardTrait>();
    [SerializeField] 
    private List<EventListener>         m_eventListeners = new List<EventListener>();
    /// <summary>
    /// Returned by AssetGuid. It is kept out of the inspector.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string                      m_assetGuid;
    [SerializeField]
    private Blackboard                  m_blackboard;
    /// <summary>
    /// Default title. Title returns it whenever no override title is set. OnAfterDeserialize
    /// replaces it from m_serializedTitle when that string is non-empty.
    /// </summary>
    [IncludeParseVariables]
    [HideInInspector]
    [SerializeField]
    protected VariableString            m_titleVariableString = new VariableString();
    /// <summary>
    /// JSON text that OnAfterDeserialize turns into m_titleVariableString.
    /// </summary>
    [SerializeField]
    private string                      m_serializedTitle;
    /// <summary>
    /// Returned by Sting. An empty value makes TriggerSting play nothing, including the rarity
    /// extras.
    /// </summary>
    [SerializeField]
    private string                      m_customSting = string.Empty;
    [SerializeField]
    private VoiceClip                   m_activationVoiceClip;
    [SerializeField]
    private VoiceClip                   m_zoomVoiceClip;
    [SerializeField]
    private VoiceClip                   m_addToDeckVoiceClip;
    [SerializeField]
    private VoiceClip                   m_tokenWinVoiceClip;
    [SerializeField]
    private VoiceClip                   m_tokenLoseVoiceClip;
    [SerializeField]
    private VoiceClip                   m_tokenActivateVoiceClip;
    /// <summary>
    /// Voice clip paired with a free-form id. GetBespokeVoiceClip returns the first entry whose Id
    /// matches.
    /// </summary>
    [Serializable]
    public class BespokeVoiceClip
    {
        public string                   Id;
        public VoiceClip                Clip;
    }
    [SerializeField]
    private BespokeVoiceClip[]          m_bespokeVoiceClips;
    [SerializeField]
    private CardAppearanceLink          m_appearanceLink;
    /// <summary>
    /// Maps a rarity to an appearance. AppearanceLink checks these entries before the CardManager
    /// table and the default m_appearanceLink.
    /// </summary>
    [Serializable]
    public class RarityAppearanceLink
    {
        public CardRarity               rarity;
        public CardAppearanceLink       link;
    }
    [SerializeField]   
    private RarityAppearanceLink[]      m_rarityAppearanceLink;
    [SerializeField]
    private int                         m_seenPriority;
    [SerializeField]
    private int                         m_unseenPriority;
    [SerializeField]
    private CompanionCardRequirement    m_companionCardRequirement;
    /// <summary>
    /// When not null, IsSeen checks this id in place of the card's own id, and GetCards yields the
    /// resolved alias card.
    /// </summary>
    [SerializeField]
    private CardLink                    m_alias = new CardLink();
    [SerializeField]
    private bool                        m_dontBetToken;
    [SerializeField]
    private ShardTypeLink               m_shardType;

    [SerializeField]
    private bool                        m_assetVisible;
    
    /// <summary>
    /// Set when a card passes its activation events in the private Activate. Only StaticReset
    /// clears it.
    /// </summary>
    public static Card                  LastActivatedCard;    
    /// <summary>
    /// Newest card on m_cardActivateStack, or null when the stack is empty. BeginActivate keeps a
    /// card on the stack only while Player.SeeCard runs, so this is non-null only inside that call.
    /// </summary>
    public static Card ActivatedCard
    {
        get { return m_cardActivateStack.LastOrDefault();  }
    }

    /// <summary>
    /// A new CardLink to this card is built on every read.
    /// </summary>
    public CardLink This
    {
        get
        {
            return new CardLink(this);
        }
    }

    /// <summary>
    /// One trait on a card, plus an optional resource that also writes blackboard fields.
    /// </summary>
    [Serializable]
    public class CardTrait : IValidatable
        {
            public TraitLink        TraitLink;
            public TraitResource    Resource;
            private Trait           m_trait;

            /// <summary>
            /// TraitLink is resolved on the first read and the result is cached. While the cached
            /// value is still null, each read resolves the link again.
            /// </summary>
            public Trait Trait
            {
                get
                {
                    if (ReferenceEquals(m_trait, null))
                    {
                		m_trait = TraitLink.Resolve();
                    }
                    return m_trait;
                }
            }

            /// <summary>
            /// Returns true when any category of any given card trait equals any category of
            /// a_trait, so the two traits only need to share a category. For example, a card trait
            /// in {Fire} checked against a trait in {Fire, Ice} matches. A null list returns false.
            /// </summary>
            public static bool IncludesTrait(IEnumerable<CardTrait> a_cardTraits, Trait a_trait)
            {
                if (a_cardTraits != null)
                {
                    foreach(CardTrait cardTrait in a_cardTraits)
                    {
                        foreach(TraitCategory traitCat in cardTrait.Trait.Categories)
                        {
                            foreach(TraitCategory category in a_trait.Categories)
                            {
                                if (category == traitCat)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Writes each trait's blackboard fields in list order. A null entry or a trait that
            /// fails to resolve logs an error and the loop moves on to the next entry.
            /// </summary>
            public static void UpdateBBFields(IEnumerable<CardTrait> a_cardTraits, IBlackboard a_bb, GameObject a_context)
            {
                foreach (CardTrait cardTrait in a_cardTraits)
                {
                    UpdateBBFields(cardTrait, a_bb, a_context);
                }
            }

            /// <summary>
            /// The trait writes its fields first and the resource writes after it, so the
            /// resource's values win where both write the same field. a_context is used only to
            /// name the object in the error log.
            /// </summary>
            public static void UpdateBBFields(CardTrait a_cardTrait, IBlackboard a_bb, GameObject a_context)
            {
                if (a_cardTrait == null || a_cardTrait.Trait == null)
                {
                    Debug.LogError(DebugUtils.GetGameObjectPathAndName(a_context, a_context)+" has a null trait");
                    return;
                }
                
                a_cardTrait.Trait.UpdateBBFields(a_bb);

                if (a_cardTrait.Resource != null)
                {
                    a_cardTrait.Resource.UpdateBBFields(a_bb);
                }
            }
            
            /// <summary>
            /// Yields the resolved trait even when it is null. Validate reports that case.
            /// </summary>
            public IEnumerable<IValidatable> Validatables
            {
                get
                {
                    yield return Trait;
                }
            }

            /// <summary>
            /// Reports a missing trait through a_failCallback, with a_context as the object that
            /// failed.
            /// </summary>
            public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
            {
                Trait t = Trait;
                if (t == null)
                {
                    string msg = "CardTrait is missing a trait";
                    a_failCallback(a_context, msg);
                }
            }
        }
    /// <summary>
    /// Nesting depth of PushNew calls. PopNew lowers it and keeps it at zero or above.
    /// </summary>
    private int                         m_newCounter;

    /// <summary>
    /// Visual taken from a model pool. It is null while the card is hidden, and display calls such
    /// as TriggerEffect and Darken do nothing in that state.
    /// </summary>
    protected CardTemplate      	    m_cardTemplate;
    /// <summary>
    /// When set, Title returns it in place of m_titleVariableString, and Save stores its key.
    /// </summary>
    private IStringLibraryReader        m_overrideTitle;
    private MotionController           	m_motionController;
    private UISelectable        	    m_selectable;
    private CardContainer       	    m_container;
    private bool                        m_flipped;
    private string                      m_hoverEffect;
    private string                      m_selectEffect;
    private string                      m_cancelEffect;
    /// <summary>
    /// Fallbacks that the HoverEffect, SelectEffect and CancelEffect setters use when given null or
    /// an empty string.
    /// </summary>
    private string                      m_defaultSelectEffect  = "select";
    private string                      m_defaultClickEffect   = "click";
    private string                      m_defaultCancelEffect  = "cancel";
    private LocalStringLibrary          m_stringLibrary;
    private CardAppearance              m_appearance;

    /// <summary>
    /// Resolved from CardData.MarkId in SetMark and in Load.
    /// </summary>
    private CardMark                    m_mark;
    
    /// <summary>
    /// Filled by CacheTitle on Start, on a language change and whenever an override title is set or
    /// cleared.
    /// </summary>
    private string                      m_cachedTitle;

    /// <summary>
    /// Holds the card id once GetTokenAppearance returns an appearance, and an empty string
    /// otherwise. TokenAppearanceOwner fills it lazily.
    /// </summary>
    protected string                    m_tokenAppearanceOwner;
    protected string                     m_shardAppearanceOwner;
    
    
    /// <summary>
    /// Set by BeginActivate and cleared by EndActivate, so both are non-null only while an
    /// activation is in progress.
    /// </summary>
    private ICardProcessorOwner         m_activationOwner;
    private CardActivationConfig        m_activationConfig;
    
    /// <summary>
    /// Containers the card has been in, oldest first. Back and ApplyBack remove entries from the
    /// end.
    /// </summary>
    private List<ContainerHistory>      m_containerHistory = new List<ContainerHistory>();

	/// <summary>
	/// Every card made by CreateInternal is added here, and OnDestroy removes it.
	/// GetCardInstanceByInstanceId and AssertCards scan this list.
	/// </summary>
	private static List<Card>           m_allCardInstances = new List<Card>();
    /// <summary>
    /// A container and the index the card held in it.
    /// </summary>
    [Serializable]
    public class ContainerHistory
    {
        public                          CardContainer Container;
        public                          int Index;
    }
	/// <summary>
	/// Scratch list for the placement preview in CreateInternal. It holds only the new card during
	/// that preview and is cleared straight after.
	/// </summary>
	private static List<Card>           m_createCardList = new List<Card>();
    /// <summary>
    /// Backing list for ActivatedCard.
    /// </summary>
    private static List<Card>           m_cardActivateStack = new List<Card>();
    
    public const float                  DefaultDealDuration = 0.5f;

    public abstract CardData CardData { get; protected set; }
    
    public delegate void                OnCardActivatedHandler(Card a_card);
	
	/// <summary>
	/// Display and lifecycle events. Listeners attach directly, and each event is raised only when
	/// it has a listener.
	/// </summary>
	public delegate void	            CardHoverDelegate(Card a_card, bool a_selected);
	public CardHoverDelegate            OnHovered;

	public delegate void	            CardContainerDelegate(Card a_card, CardContainer a_container);
	public CardContainerDelegate        OnAcquired;
	public CardContainerDelegate        OnReleased;

	public delegate void	            CardDelegate(Card a_card);
	public CardDelegate                 OnMarkSet;

    public delegate void                ArtFillDelgate(float a_value);
    public ArtFillDelgate               OnUpdateArtFill;
	
	public delegate void	            HighlightDelegate(HighlightType a_type);
	public delegate void	            BoolDelegate(bool a_bool);
	public delegate void	            CardKeyCodeDelegate(Card a_card, KeyCode a_keyCode);
	
	public HighlightDelegate 	        OnShowHighlight;
	public BoolDelegate                 OnHideHighlight;
	
	public CardDelegate	                OnActivateEvent;
	public CardDelegate	                OnEndActivateEvent;
	
	public CardDelegate                 OnPushNew;
	public CardDelegate                 OnPopNew;
	public CardDelegate                 OnSeen;

	public delegate void	            StringLibraryReaderDelegate(Card a_card, IStringLibraryReader a_reader);
	public StringLibraryReaderDelegate  OnTitleSet;
	public CardDelegate                 OnDestroyed;

    /// <summary>
    /// Passed to OnShowHighlight. Hover uses only Focus.
    /// </summary>
    public enum HighlightType
    {
        Focus, Ghost
    }

#region static methods
	
    /// <summary>
    /// Checks run in order. The debug cheat counts only while playing, then AlwaysSeen (true in
    /// this base class) returns true, and only after that is the profile's seen list checked. The
    /// id checked is the alias id when an alias is set, so a card aliased to X counts as seen once
    /// X is seen.
    /// </summary>
    public static bool IsSeen(Card a_card, ProfileData a_profileData)
    {
        if (DebugMenu_Cheats.IgnoreUnseen && Application.isPlaying)
        {
            return true;
        }
        if (a_card.AlwaysSeen)
        {
            return true;
        }
        string linkId = a_card.CardData.Id;

        if (!a_card.Alias.IsNull)
        {
            linkId = a_card.Alias.Id;
        }
        
        return a_profileData.SeenCards.Contains(linkId);
    }

	/// <summary>
	/// Clears only LastActivatedCard and BatchDeals. The instance registry and the activation stack
	/// are left as they are.
	/// </summary>
	public static void	StaticReset()
	{
        LastActivatedCard = null;
        BatchDeals.Clear();
	}

    /// <summary>
    /// The prefab is looked up by the data's id, so the instance always comes from the registered
    /// prefab, and a_cardData becomes its state.
    /// </summary>
    public static Card Create(CardData a_cardData, CardContainer a_targetContainer, bool a_addToContainer = true)
    {
        Card cardPrefab = CardManager.Instance.GetCardById(a_cardData.Id);
        return CreateInternal(cardPrefab, a_targetContainer, a_addToContainer, a_cardData);
    }

	/// <summary>
	/// Only the id of a_cardPrefab is used, and the registered prefab with that id is what gets
	/// instantiated. An existing instance can therefore be passed in. With a null a_cardData, state
	/// is taken from that registered prefab.
	/// </summary>
	public static Card Create(Card a_cardPrefab, CardContainer a_targetContainer, bool a_addToContainer = true, CardData a_cardData = null)
	{
        Card cardPrefab = CardManager.Instance.GetCardById(a_cardPrefab.CardData.Id);
        return CreateInternal(cardPrefab, a_targetContainer, a_addToContainer, a_cardData);
	}
	
    /// <summary>
    /// Shared by both Create overloads. A null a_targetContainer is allowed only when
    /// a_addToContainer is false, because adding reads the container's card list.
    /// </summary>
    private static Card CreateInternal(Card a_cardPrefab, CardContainer a_targetContainer, bool a_addToContainer, CardData a_cardData = null)
    {
        Card newCard = GameObject.Instantiate<Card>(a_cardPrefab);
        // Replaces the name Unity gives a clone with the prefab's name.
        newCard.gameObject.name = a_cardPrefab.name;

        // The container computes the pose for a list that holds only the new card, at index 0.
        // Setting parent back to null keeps the world pose, so the card starts at the spot the
        // container would put it.
        if (a_targetContainer != null)
        {
            // test card placement before adding to container so that the actual movement can look proper
            m_createCardList.Add(newCard);
            newCard.transform.parent = a_targetContainer.transform;
            newCard.transform.localPosition = a_targetContainer.GetCardPosition(newCard, m_createCardList, m_createCardList.Count - 1);
            newCard.transform.localRotation = a_targetContainer.GetCardRotation(newCard, m_createCardList, m_createCardList.Count - 1);
            newCard.transform.localScale = a_targetContainer.GetCardScale(newCard, m_createCardList);
            newCard.transform.parent = null;
            m_createCardList.Clear();
        }

        // Without supplied data, the prefab's saved state is used and given a fresh GUID instance
        // id. This keeps instance lookups and the material hashes in Darken distinct for each
        // copy.
        CardData cardData = a_cardData;
        if (cardData == null)
        {
            cardData = a_cardPrefab.Save();
            cardData.InstanceId = Guid.NewGuid().ToString();
        }
        newCard.Load(cardData);

        // Make sure active
        newCard.gameObject.SetActive(true);

        // Init tasks bb
        if (newCard.m_blackboard != null)
        {
            // Runs after Load, so BlackboardInit works on the blackboard holding the loaded
            // values. OnDiscard repeats the same sequence.
            BlackboardInit bbi = newCard.m_blackboard.GetComponent<BlackboardInit>();
            if (bbi != null)
            {
                bbi.UpdateBBFields();
                bbi.Apply();
            }
        }

        // The container's AddCard is called directly with zero duration at the end index, not
        // through Deal, so no flight path is computed and no source container is involved.
        if (a_addToContainer)
        {
            // add to container 
            Card.DealData dealData = new Card.DealData
                                                   {
                                                       Card = newCard
                                                     , Index = a_targetContainer.Cards.Count
                                                     , Duration = 0
                                                   };
            a_targetContainer.AddCard(dealData);
        }
        else
        {
            // A card that is not placed still gets its visual template, so it can be shown right
            // away.
            newCard.BuildCardTemplate();
        }
        
        // Registered only after loading, so GetCardInstanceByInstanceId can find it by its loaded
        // instance id.
        m_allCardInstances.Add(newCard);

	    return newCard;
    }

	/// <summary>
	/// Deals to the end of the container over the default 0.5 duration.
	/// </summary>
	public static void Deal(Card a_card, CardContainer a_toContainer, Action<Card, CardContainer> a_callback = null)
	{
	    Deal(a_card, a_toContainer, 0.5f, a_toContainer.Cards.Count, a_callback);
	}

    public static void Deal(Card a_card, CardContainer a_toContainer, float a_duration, Action<Card, CardContainer> a_callback = null)
    {
        Deal(a_card, a_toContainer, a_duration, a_toContainer.Cards.Count, a_callback);
    }

	public static void Deal(Card a_card, CardContainer a_toContainer, int a_index, Action<Card, CardContainer> a_callback = null)
	{
		Deal(a_card, a_toContainer, 0.5f, a_index, a_callback);
	}

    /// <summary>
    /// All positional Deal overloads end here. They wrap their arguments in a DealData, and a_index
    /// selects the slot in the target.
    /// </summary>
    public static void Deal(Card a_card, CardContainer a_toContainer, float a_duration, int a_index, Action<Card, CardContainer> a_callback = null)
    {
        Card.DealData dealData = new Card.DealData
            {
                Card = a_card,
                ToContainer = a_toContainer,
                Index = a_index,
                Duration = a_duration,
                Callback = a_callback
            };
        
        Deal(dealData);
    }

    /// <summary>
    /// Moves a_fromContainer's top card to the end of a_toContainer.
    /// </summary>
    public static void Deal(CardContainer a_fromContainer, CardContainer a_toContainer, Action<Card, CardContainer> a_callback = null)
    {
        Card card = a_fromContainer.TopCard;
        Deal(card, a_toContainer, a_callback);
    }

	/// <summary>
	/// Acts only when the card is not already in the target. It cancels any running motion, forces
	/// zero duration when a transition is skipped, and removes the card from its current container
	/// over the same duration. A negative index becomes the target's count, so -1 appends. A flight
	/// path is computed when none was given, and the target can check the card before AddCard runs.
	/// </summary>
	public static void Deal(Card.DealData a_dealData)
	{
        if (a_dealData.Card.Container != a_dealData.ToContainer)
        {
            // clear movement incase its in progress
            a_dealData.Card.MotionController.Cancel();

            if (a_dealData.Transition != null && a_dealData.Transition.Skip)
            {
                a_dealData.Duration = 0;
            }
            
            CardContainer fromContainer = a_dealData.Card.Container;
            if (fromContainer != null)
            {
                fromContainer.RemoveCard(a_dealData.Card, a_dealData.Duration);
            }

            if (a_dealData.Index < 0)
            {
                a_dealData.Index = a_dealData.ToContainer.Cards.Count;
            }

            if (a_dealData.FlightPath == null)
            {
                a_dealData.FlightPath = CardMotionConfig.GetFlightPath(fromContainer, a_dealData.ToContainer, a_dealData.Index);
            }

            a_dealData.ToContainer.ValidateEquippedCard(a_dealData.Card);
            a_dealData.ToContainer.AddCard(a_dealData);            
        }
        else
        {
            // if the container knows you're already there then just do the callback
            if (a_dealData.Callback != null)
            {
                a_dealData.Callback(a_dealData.Card, a_dealData.ToContainer);
            }
        }
	}

    /// <summary>
    /// The batch deal is kept in the static BatchDeals list and returned, so the caller can follow
    /// its progress.
    /// </summary>
    public static CardBatchDeal Deal(CardBatchDeal.Data a_batchDealData)
    {
        CardBatchDeal batchDeal = new CardBatchDeal(a_batchDealData);
        BatchDeals.Add(batchDeal);
        return batchDeal;
    }

    /// <summary>
    /// A null container makes Discard(DealData) pick the discard deck for this card.
    /// </summary>
    public static CardContainer Discard(Card a_card, float a_duration, Action<Card, CardContainer> a_callback = null)
    {
        return Discard(a_card, null, a_duration, a_callback);
    }
    
    public static CardContainer Discard(Card a_card, Action<Card, CardContainer> a_callback = null)
    {
        return Discard(a_card, null, a_callback);
    }

    public static CardContainer Discard(Card a_card, CardContainer a_discardContainer, Action<Card, CardContainer> a_callback = null)
    {
        return Discard(a_card, a_discardContainer, 0.5f, a_callback);
    }

    public static CardContainer Discard(Card a_card, CardContainer a_discardContainer, float a_duration, Action<Card, CardContainer> a_callback = null)
    {
        Card.DealData dealData = new Card.DealData
                {
                        Card = a_card
                      , ToContainer = a_discardContainer
                      , Duration = a_duration
                      , Callback = a_callback
                };
        
        return Discard(dealData);
    }
    
    /// <summary>
    /// Order matters. The target is resolved first, then OnDiscard resets the rarity override and
    /// the blackboard, and only then does ReleaseFromPlayer run. The move happens inside the
    /// release callback, so a subclass that delays the callback also delays the deal. The target is
    /// returned at once, possibly before the card has moved.
    /// </summary>
    public static CardContainer Discard(Card.DealData a_dealData)
    {
    	if (a_dealData.ToContainer == null)
    	{
        	a_dealData.ToContainer = DeckManager.Instance.GetDiscardDeck(a_dealData.Card);
    	}

        a_dealData.Card.OnDiscard();
        
        a_dealData.Card.ReleaseFromPlayer(a_dealData.ToContainer, 
                                               (Card c) =>
                                               {
                                                   Card.Deal(a_dealData);
                                               });
        return a_dealData.ToContainer;
    }

    /// <summary>
    /// Every non-null card runs OnDiscard before anything moves. When the caller gave no
    /// GetContainer, each card goes to its own discard deck. PreDealAction is always replaced, so
    /// any value the caller set is overwritten, and each card passes through ReleaseFromPlayer
    /// before it is dealt.
    /// </summary>
    public static CardBatchDeal Discard(CardBatchDeal.Data a_batchDealData)
    {
        for (int i = 0; i < a_batchDealData.Cards.Count; i++)
        {
            Card card = a_batchDealData.Cards[i];
            if (card != null)
            {
                card.OnDiscard();
            }
        }
        
        if (a_batchDealData.GetContainer == null)
        {
            a_batchDealData.GetContainer = (c) =>
                                           {
                                               CardContainer container = DeckManager.Instance.GetDiscardDeck(c);
                                               return container;
                                           };
        }

        a_batchDealData.PreDealAction = (c, cc, cb) =>
                                        {
                                            c.ReleaseFromPlayer(cc, cb);
                                        };

        CardBatchDeal batchDeal = Deal(a_batchDealData);
        return (batchDeal);
    }

    /// <summary>
    /// Works like Discard(DealData), but ToContainer is always replaced with the banish deck,
    /// whatever the caller set.
    /// </summary>
    public static void Banish(Card.DealData a_dealData)
    {
        a_dealData.ToContainer = DeckManager.Instance.BanishDeck;
        
        a_dealData.Card.OnDiscard();
        
        a_dealData.Card.ReleaseFromPlayer(a_dealData.ToContainer, 
                                               (Card c) =>
                                               {
                                                   Card.Deal(a_dealData);
                                               });
    }

    /// <summary>
    /// Batch form of Banish. ToContainer is forced to the banish deck and PreDealAction is replaced
    /// with the ReleaseFromPlayer step.
    /// </summary>
    public static CardBatchDeal Banish(CardBatchDeal.Data a_batchDealData)
    {
        for (int i = 0; i < a_batchDealData.Cards.Count; i++)
        {
            Card card = a_batchDealData.Cards[i];
            if (card != null)
            {
                card.OnDiscard();
            }
        }
        
        a_batchDealData.ToContainer = DeckManager.Instance.BanishDeck;
        a_batchDealData.PreDealAction = (c, cc, cb) =>
                                        {
                                            c.ReleaseFromPlayer(cc, cb);
                                        };
        
        CardBatchDeal batchDeal = Deal(a_batchDealData);
        return (batchDeal);
    }

    /// <summary>
    /// An override equal to the base rarity is stored as -1, which Rarity reads as no override. For
    /// example, a Common card overridden to Common stores -1, while an override to Platinum stores
    /// the Platinum enum value.
    /// </summary>
    public static void OverrideRarity(Card a_card, CardRarity a_rarity, bool a_resetOnDiscard)
    {
        int rarity = (int)a_rarity;
        
        // Override set to same rarity as what its set to return
        if (a_card.BaseRarity == a_rarity)
        {
            rarity = -1;
        }
        
        OverrideRarity(a_card.CardData, rarity, a_resetOnDiscard);
        
        // Need to set these after for the effects to occur
        a_card.CardData.OverrideRarity = rarity;
        a_card.CardData.ResetOverrideOnDiscard = a_resetOnDiscard;
    }

    /// <summary>
    /// Writes only the data fields. The card's appearance is not refreshed here;
    /// UpdateRarityAppearance or OnDiscard does that.
    /// </summary>
    public static void OverrideRarity(CardData a_cardData, int a_rarity, bool a_resetOnDiscard)
    {
        a_cardData.OverrideRarity = a_rarity;
        a_cardData.ResetOverrideOnDiscard = a_resetOnDiscard;                
    }

    /// <summary>
    /// Linear scan of cards made by CreateInternal that have not been destroyed. Returns the first
    /// match, or null when no card matches.
    /// </summary>
    public static Card GetCardInstanceByInstanceId(string a_cardInstanceId)
    {
        for (int i =0; i < m_allCardInstances.Count; i++)
        {
            Card card = m_allCardInstances[i];
            if (card.CardData.InstanceId == a_cardInstanceId)
            {
                return card;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks Keywords, which includes the card's own keywords, keywords from visible traits and
    /// keywords from event listeners. A null card returns false.
    /// </summary>
    public static bool HasKeyword(Card a_card, Keyword a_keyword)
    {
        if (a_card != null)
        {
            foreach (Keyword keyword in a_card.Keywords)
            {
                if (keyword == a_keyword)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Yields one keyword for each of the six listed types. Any other type, Generic included,
    /// yields nothing.
    /// </summary>
    public static IEnumerable<Keyword> GetKeywordsFromCardType(CardType a_cardType)
    {
        switch(a_cardType)
        {
        case CardType.Monster:
            {
                yield return Keyword.Monster;
            } break;
        case CardType.Equipment:
            {
                yield return Keyword.Equipment;
            } break;
        case CardType.Gain:
            {
                yield return Keyword.Gain;
            } break;
        case CardType.Blessing:
            {
                yield return Keyword.Blessing;
            } break;
        case CardType.Curse:
            {
                yield return Keyword.Curse;
            } break;
        case CardType.Pain:
            {
                yield return Keyword.Pain;
            } break;
        }
    }
    
    /// <summary>
    /// Debug check run over every registered card. For each EncounterCard, it logs an error unless
    /// the card sits in a map layout slot or in one of the named DeckManager decks.
    /// </summary>
    public static void AssertCards()
    {
        for (int i = 0; i < m_allCardInstances.Count; i++)
        {
            Card card = m_allCardInstances[i];
            EncounterCard encounterCard = card as EncounterCard;
            if (encounterCard != null)
            {
                CardContainer container = encounterCard.Container;
                if (container is MapLayoutSlot)
                {
                    continue;
                }
                if (container == DeckManager.Instance.EncounterDeck)
                {
                    continue;
                }
                if (container == DeckManager.Instance.EncounterDiscardDeck)
                {
                    continue;
                }
                if (container == DeckManager.Instance.CampfireDeck)
                {
                    continue;
                }
                if (container == DeckManager.Instance.EncounterStockpile)
                {
                    continue;
                }
                if (container == DeckManager.Instance.EncounterStockpileDiscard)
                {
                    continue;
                }
                if (container == DeckManager.Instance.BanishDeck)
                {
                    continue;
                }
                if (container == DeckManager.Instance.RewardDeck)
                {
                    continue;
                }
                if (container == DeckManager.Instance.MapDeck)
                {
                    continue;
                }
                    
                Debug.LogError("encounter card not in expected location : "+encounterCard.name+" - "+container.name, encounterCard);
            }
        }
    }

    /// <summary>
    /// Each listener is initialised and subscribed, and the card's CanTriggerEvents is added as an
    /// external condition, so a subclass can block its own listeners.
    /// </summary>
    public static void SubscribeEventListeners(Card a_card, IEnumerable<EventListener> a_eventListeners)
    {
        foreach (EventListener listener in a_eventListeners)
        {
            listener.Init();
            EventManager.Instance.Subscribe(listener);
            listener.ExternalConditions.Add(a_card.CanTriggerEvents);
        }
    }

    /// <summary>
    /// Reverses SubscribeEventListeners. It unsubscribes each listener and removes the same
    /// CanTriggerEvents condition.
    /// </summary>
    public static void UnsubscribeEventListeners(Card a_card, IEnumerable<EventListener> a_eventListeners)
    {
        foreach (EventListener listener in a_eventListeners)
        {
            EventManager.Unsubscribe(listener);
            listener.ExternalConditions.Remove(a_card.CanTriggerEvents);
        }
    }
    
    // activation wrappers
    public static void Activate(Card a_card, ICardProcessorOwner a_owner, Action<Card> a_callback)
    {
        Activate(a_card, (CardActivationConfig)null, a_owner, a_callback);
    }

    /// <summary>
    /// A card that cannot activate only invokes the callback with itself. Otherwise the card is put
    /// into a CardAgent and CardEventOnModifyActivateCard is raised, and listeners may swap or
    /// clear the card. Activation then goes ahead with agent.Get(), which can be a different card
    /// or null.
    /// </summary>
    public static void Activate(Card a_card, CardActivationConfig a_config, ICardProcessorOwner a_owner, Action<Card> a_callback)
    {
        if (!a_card.CanActivate)
        {
            if (a_callback != null)
            {
                a_callback(a_card);
            }

            return;
        }

        CardAgent agent = EventManager.GetAgent<CardAgent>();
        agent.Set(a_card);

        EventManager.Trigger<CardEventOnModifyActivateCard>(Agent.Make(agent),
                                                            (c) =>
                                                                {
                                                                    Card.DoActivate(agent.Get(), a_config, a_owner, a_callback);
                                                                });
    }
    
    // override this if you want to prevent your card from firing its events
    protected virtual bool CanTriggerEvents(EventListener a_listener)
    {
        return true;
    }

    // actual activation after this point
    private static void DoActivate(Card a_card, CardActivationConfig a_config, ICardProcessorOwner a_owner, Action<Card> a_callback)
    {
        // A null card here means the modify event cleared the agent. The callback then runs with
        // null and nothing is activated.
        if (a_card == null)
        {
            if (a_callback != null)
            {
                a_callback(a_card);
            }

            return;
        }

        Debug.Log("Activating Card " + a_card);
        // The card is queued on the owner's CardProcessor. When the processor runs it,
        // BeginActivate receives the callback that the processor supplies, and a_callback is
        // handed to the processor.
        a_owner.CardProcessor.AddProcess(a_card, (c, cb) => {c.BeginActivate(a_config, a_owner, cb);}, a_callback);
    }

    /// <summary>
    /// Returns "*NONE*" for anything that is not a Card. The title is read through the card's own
    /// string library, and a_lib is not used.
    /// </summary>
    public static string LocaliseCard(object a_obj, StringLibrary a_lib = null)
    {
        Card card = a_obj as Card;
        if (card == null)
        {
            return "*NONE*";
        }
        return card.Title.GetValue(card.StringLibrary);
    }

    /// <summary>
    /// Joins the titles with newlines, so an empty list gives an empty string. Anything that is not
    /// a List&lt;Card&gt; gives "*NONE*".
    /// </summary>
    public static string LocaliseCardList(object a_obj, StringLibrary a_lib)
    {
        List<Card> cards = a_obj as List<Card>;
        if (cards == null)
        {
            return "*NONE*";
        }

        string result = string.Empty;
        for (int i = 0; i < cards.Count; i++)
        {
            if (i > 0)
            {
                result += "\n";
            }
            Card card = cards[i];
            string title = LocaliseCard(card, card.StringLibrary);
            result += title;
        }
        return result;
    }

    /// <summary>
    /// Only the card's visible traits are checked, and matching works by shared category, as in
    /// CardTrait.IncludesTrait.
    /// </summary>
    public static bool CardHasTraitCategory(Card a_card, Trait a_trait)
    {
        return a_card != null && CardTrait.IncludesTrait(a_card.CardTraits, a_trait);
    }
    
#endregion
    
#region init functions

    /// <summary>
    /// Blackboard fields are filled before anything else. The appearance is resolved through
    /// AppearanceLink, which reads Rarity. A UISelectable is added when the object has none, and
    /// its select, cancel and hover events are wired to the card. The default effect names are set,
    /// and the card registers for language changes.
    /// </summary>
    protected virtual void Awake()
    {
        UpdateBBFields();
        m_motionController = GetComponent<MotionController>();

        Appearance = AppearanceLink.Resolve();

        m_selectable = GetComponent<UISelectable>();
        if (m_selectable == null)
        {
            m_selectable = gameObject.AddComponent<UISelectable>();
        }

        m_selectable.OnSelectEvent += OnSelected;
        m_selectable.OnCancelEvent += OnCancelled;
        m_selectable.OnHoverEvent += Hover;

        HoverEffect = m_defaultSelectEffect;
        SelectEffect = m_defaultClickEffect;
        CancelEffect = m_defaultCancelEffect;
        
        LanguageManager.Add(this);
    }
    
    /// <summary>
    /// Fills the cached title once the object is fully initialised.
    /// </summary>
    protected virtual void Start()
    {
        OnLanguageChanged(null);
    }

    /// <summary>
    /// Removes the card from the registry and returns its template to the pool. It unhooks hover
    /// and the language observer, and then raises OnDestroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        m_allCardInstances.RemoveRef(this);

        FreeCardTemplate();

        m_selectable.OnHoverEvent -= Hover;
        LanguageManager.Remove(this);

        if (OnDestroyed != null)
        {
            OnDestroyed(this);
        }
    }
    
    /// <summary>
    /// Runs only when a template already exists. The template is shown unless the card's container
    /// reports, through its layout, that the card is not visible at its current index. A card with
    /// no container is always shown.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (m_cardTemplate != null)
        {
            bool hide = true;
            CardContainer container = Container;
            if (container != null)
            {
                if (!container.Layout.GetVisibility(container, this, container.Cards, container.Cards.IndexOfRef(this)))
                {
                    hide = false;
                }
            }
            
            if (hide)
            {
                Show();
            }
        }
    }
    
    protected virtual void OnDisable()
    {
    }
#endregion
    
#region public methods
    
    /// <summary>
    /// The base class never reports a match; subclasses define what counts as the same subtype.
    /// </summary>
    public virtual bool IsSubtypeEqual(Card a_card)
    {
        return false;
    }

    /// <summary>
    /// Plays the sting, then an extra effect for Platinum or Brimstone rarity. An empty sting plays
    /// nothing at all.
    /// </summary>
    public virtual void TriggerSting(string a_sting)
    {
        if (!string.IsNullOrEmpty(a_sting))
        {
            TriggerEffect(a_sting);
            
            if (Rarity == CardRarity.Platinum)
            {
                TriggerEffect("sting_platinum");
            }
            else if (Rarity == CardRarity.Brimstone)
            {
                TriggerEffect("sting_brimstone");
            }
        }
    }
    
    /// <summary>
    /// Title value that CacheTitle stores. Subclasses may replace it.
    /// </summary>
    protected virtual string GetCacheTitle()
    {
        return Title.GetValue(this.StringLibrary);
    }
    
#region card movement

    /// <summary>
    /// Discard and Banish do the actual move inside this callback, so an override has to invoke it,
    /// or the card never moves. The base class invokes it at once.
    /// </summary>
    public virtual void ReleaseFromPlayer(CardContainer a_targetContainer, Action<Card> a_callback)
    {
        if (a_callback != null)
        {
            a_callback(this);
        }
    }

    /// <summary>
    /// Any current template is freed first, so a new one is always taken from the pool. The model
    /// comes from the template that CardManager chooses for this card. The template is parented to
    /// the card with a zero local pose and given the default material. Selection on the template is
    /// forwarded to the card's selectable, and the card object takes the template's layer.
    /// </summary>
    public void BuildCardTemplate()
    {
        FreeCardTemplate();

        CardTemplate template = CardManager.Instance.Templates.GetTemplate(this);

    	// Dynamic so fiddle around creating card template only when needed
    	if (m_cardTemplate == null)
    	{
        	m_cardTemplate = Model.CreateFromPool(template.AnimatedProp.Model, transform, null).GetComponent<CardTemplate>();
    	}

        m_cardTemplate.Set(this);
    	m_cardTemplate.transform.localPosition = Vector3.zero;
    	m_cardTemplate.transform.localRotation = Quaternion.identity;
    	m_cardTemplate.CardMaterial = GetDefaultMaterial();

        UISelectable selectable = m_cardTemplate.GetComponent<UISelectable>();
        if (selectable != null)
        {
            selectable.sendToSelectable = Selectable;
        }

        gameObject.layer = m_cardTemplate.gameObject.layer;
    }

    /// <summary>
    /// Cards that can be in a loadout override this. The base class throws with the card id.
    /// </summary>
    public virtual void LoadoutActivate()
    {
        throw new NotSupportedException("Unsupported card found in loadout "+CardData.Id); 
    }
#endregion
    
    /// <summary>
    /// Does nothing for an empty name or while the card has no template.
    /// </summary>
    public void TriggerEffect(string effect)
    {
        if (!string.IsNullOrEmpty(effect) && m_cardTemplate != null)
        {
            m_cardTemplate.AnimatedProp.TriggerEffect(effect);
        }
    }

    /// <summary>
    /// Called by a container. The stored container is what Deal compares against to decide whether
    /// a move is needed.
    /// </summary>
    public void OnAcquiredBy(CardContainer a_container)
    {
        m_container = a_container;
        if (OnAcquired != null)
        {
            OnAcquired(this, a_container);
        }
    }

    /// <summary>
    /// Clears the stored container before raising OnReleased, so listeners see the card with no
    /// container.
    /// </summary>
    public void OnReleasedBy(CardContainer a_container)
    {
        m_container = null;
        if (OnReleased != null)
        {
            OnReleased(this, a_container);
        }
    }

    /// <summary>
    /// Stores the owner and config for ActivationOwner and ActivationConfig. The card is pushed
    /// onto the static stack only around SeeCard, so ActivatedCard returns this card during that
    /// call. Then the begin events start.
    /// </summary>
    private void BeginActivate(CardActivationConfig a_config, ICardProcessorOwner a_owner, Action<Card> a_callback)
    {
        m_activationOwner = a_owner;
        m_activationConfig = a_config;
        m_cardActivateStack.Add(this);
        Player.Instance.SeeCard(this);
        m_cardActivateStack.Remove(this);
        BeginActivate1(a_callback);
    }

	/// <summary>
	/// First of two begin events. Each step continues only from the event's completion callback, so
	/// listeners can delay the activation.
	/// </summary>
	private void BeginActivate1(Action<Card> a_callback)
	{
	    EventManager.Trigger<CardEventOnActivateCard>(Agent.Make(this), 
	                                                  a => { BeginActivate2(a_callback); });
	}
	
	/// <summary>
	/// Second begin event, SimpleEventOnActivateCard, after which the card's own activation runs.
	/// </summary>
	private void BeginActivate2(Action<Card> a_callback)
	{
	    EventManager.Trigger<SimpleEventOnActivateCard>(Agent.Make(this), 
	                                                    a => { Activate(a_callback); });
	}

    /// <summary>
    /// The callback goes to OnActivate, and a subclass finishes by calling EndActivate with it.
    /// PushNew here is balanced by the PopNew in EndActivate. The reveal effect is chosen in order:
    /// Brimstone first, then Platinum, then new for a card not yet seen.
    /// </summary>
    private void Activate(Action<Card> a_callback)
    {
        LastActivatedCard = this;

        Voice.Instance.PostTrigger(Voice.Trigger.ActivateCard);

        OnActivate(a_callback);
        if (OnActivateEvent != null)
        {
            OnActivateEvent(this);
        }

        PushNew();

        if (Rarity == CardRarity.Brimstone)
        {
            TriggerEffect("reveal_brimstone_start");
        }
        else if (Rarity == CardRarity.Platinum)
        {
            TriggerEffect("reveal_rare_start");
        }
        else if (!IsSeen(this, ProfileManager.Instance.Profile))
        {
            TriggerEffect("reveal_new_start");
        }
    }

    /// <summary>
    /// The base class does nothing, so a card that does not override this never reaches
    /// EndActivate, and the callback is not called.
    /// </summary>
    protected virtual void OnActivate(Action<Card> a_callback)
    {
    }

	/// <summary>
	/// OnEndActivateEvent fires, PopNew balances PushNew and the reveal effect stops. Owner and
	/// config are cleared before the completion events, so their listeners see null ActivationOwner
	/// and ActivationConfig.
	/// </summary>
	protected void EndActivate(Action<Card> a_callback)
	{
        if (OnEndActivateEvent != null)
        {
            OnEndActivateEvent(this);
        }
        
        PopNew();

        TriggerEffect("reveal_stop");

        // clean up
        m_activationOwner = null;
        m_activationConfig = null;

		EndActivate1(a_callback);
	}
	
	/// <summary>
	/// First completion event. The second follows from its callback.
	/// </summary>
	private void EndActivate1(Action<Card> a_callback)
	{
		EventManager.Trigger<CardEventOnActivateCardComplete>(Agent.Make(this),
		                                                        (c) =>
		                                                        {
		                                                            EndActivate2(a_callback);
		                                                        });
	}
	
	/// <summary>
	/// Second completion event. Its callback returns control to the caller of Activate.
	/// </summary>
	private void EndActivate2(Action<Card> a_callback)
	{
	    EventManager.Trigger<SimpleEventOnActivateCardComplete>(Agent.Make(this), 
	                                                            (a) => { EndActivateComplete(a_callback); });
	}
	
	private void EndActivateComplete(Action<Card> a_callback)
	{
	    if (a_callback != null)
	    {
	        a_callback(this);
	    }
    }

#region display functions
    
    /// <summary>
    /// An existing template is simply reactivated. Otherwise a new template is built, and the
    /// container reapplies its darkening, because a new template starts with the default material.
    /// </summary>
    public void Show()
    {
        if (m_cardTemplate != null)
        {
            m_cardTemplate.gameObject.SetActive(true);
        }
        else
        {
            BuildCardTemplate();
            
            if(m_container != null)
                m_container.UpdateCardDarken(this);
        }
    }

    /// <summary>
    /// The template goes back to the pool. Show builds a new one later.
    /// </summary>
    public void Hide()
    {
        // hide this card from being displayed to the player
        FreeCardTemplate();
    }
    
    /// <summary>
    /// Hovering pushes a Focus highlight unless the container hides selection. Leaving, or hovering
    /// while selection is hidden, pops one. The hover effect plays only on hover-in.
    /// </summary>
    public void Hover(UISelectable a_selectable, bool a_hover)
    {
        if (a_hover && (Container == null || !Container.HideSelection))
        {
            PushHighlight(HighlightType.Focus);
        }
        else
        {
            PopHighlight();
        }

        if (OnHovered != null)
        {
            OnHovered(this, a_hover);
        }

        if (a_hover)
        {
            TriggerEffect(HoverEffect);
        }
    }
    
    private void OnSelected(UISelectable a_selectable)
    {
        TriggerEffect(SelectEffect);
    }

    private void OnCancelled(UISelectable a_selectable)
    {
        TriggerEffect(CancelEffect);
    }


#endregion

    /// <summary>
    /// Appends the newest entry. With a cap of 10, adding an eleventh removes the oldest, so the
    /// list keeps the last 10 moves.
    /// </summary>
    public void AddToContainerHistory(CardContainer a_container, int a_index)
    {
        m_containerHistory.Add(new ContainerHistory{Container = a_container, Index = a_index});
        
        // Only save last X history items
        if (m_containerHistory.Count > m_maxContainerHistoryLength) 
        {
            m_containerHistory.RemoveAt(0);
        }
    }

    /// <summary>
    /// True only when the newest history entry is a_container. With an empty history it is false.
    /// </summary>
    public bool WasLastContainer(CardContainer a_container)
    {
        return (LastContainer != null && LastContainer.Container == a_container);
    }

    public void Back()
    {
        Back(null, false, null);
    }

    public void Back(CardContainer a_container)
    {
        Back(a_container, false, null);
    }

    public void Back(bool a_insert)
    {
        Back(null, a_insert, null);
    }

    public void Back(Action<Card, CardContainer> a_callback)
    {
        Back(null, false, a_callback);
    }

    /// <summary>
    /// ApplyBack takes an entry out of the history, and the card is dealt to that entry's
    /// container. With a_insert it goes to the recorded index, otherwise to the end. If the card is
    /// already in that container, an exception is logged, and Deal only runs the callback. After
    /// the deal, the newest entry still in the history is also removed, or an exception is logged
    /// when none is left.
    /// </summary>
    public void Back(CardContainer a_container, bool a_insert, Action<Card, CardContainer> a_callback)
    {
        ContainerHistory lastContainerHistory = ApplyBack(a_container);

        if (lastContainerHistory != null)
        {
            CardContainer lastContainer = lastContainerHistory.Container;

            if (Container == lastContainer)
            {
                Debug.LogException(new Exception(String.Format("Card.Back - {0} Target container is current container ({1})", this, Container)));
            }

            if (a_insert)
            {
                Deal(this, lastContainer, lastContainerHistory.Index, a_callback);
            }
            else
            {
                Deal(this, lastContainer, a_callback);
            }
            
            if (m_containerHistory.Count > 0)
            {
                m_containerHistory.RemoveAt(m_containerHistory.Count - 1);
            }
            else
            {
                Debug.LogException(new Exception(String.Format("Card.Back - {0} has no history ({1})", this, Container)));
            }
        }
    }

    /// <summary>
    /// With no container given, the newest entry is taken and removed. With a container, the newest
    /// entry for that container is taken and removed; if there is none, LINQ Last throws
    /// InvalidOperationException. An empty history returns null, and Back then does nothing.
    /// </summary>
    public ContainerHistory ApplyBack(CardContainer a_container)
    {
        if (m_containerHistory.Count > 0)
        {
            ContainerHistory lastContainerHistory = m_containerHistory[m_containerHistory.Count - 1];

            if (a_container == null)
            {
                m_containerHistory.RemoveAt(m_containerHistory.Count - 1);
            }
            else
            {
                lastContainerHistory = m_containerHistory.Last(h => {return h.Container == a_container;});
                m_containerHistory.Remove(lastContainerHistory);
            }

            return lastContainerHistory;
        }
        return null;
    }

    /// <summary>
    /// The darken material is chosen by the instance id hash, so copies of the same card can darken
    /// differently. Undarkening, a missing appearance or a null darken material all fall back to
    /// the default material. Nothing happens while the card has no template.
    /// </summary>
    public void Darken(bool a_tf)
    {
        if (m_cardTemplate != null)
        {
            Material mat = null;
            if (Appearance != null)
            {
                if (a_tf)
                {
                    // to darken randomly by instance hash code rather than by card id
                    int hash = CardData.InstanceId.GetHashCode();
                    mat = Appearance.GetDarkenMaterial(Rarity,hash);
                }
            }
                                
            if (mat == null)
            {
                mat = GetDefaultMaterial();
            }
            
            m_cardTemplate.CardMaterial = mat;
        }
    }

    /// <summary>
    /// The template is handed back to its pool along with this card, and the field is cleared so
    /// Show builds a new one.
    /// </summary>
    public void FreeCardTemplate()
    {
        if (m_cardTemplate != null)
        {
            m_cardTemplate.Free(this);
            m_cardTemplate = null;
        }
    }

    /// <summary>
    /// The mark's id is stored in CardData so Save keeps it, and m_mark is then resolved again from
    /// AssetManager by that id.
    /// </summary>
    public void SetMark(CardMark a_mark)
    {
        CardData.MarkId = a_mark.AssetId;
        m_mark = AssetManager.Instance.CardMarks.GetById(CardData.MarkId);
        
        if (OnMarkSet != null)
        {
            OnMarkSet(this);
        }
    }

    /// <summary>
    /// Only forwards to listeners; the card keeps no highlight state.
    /// </summary>
    public void PushHighlight(HighlightType a_type)
    {
        if(OnShowHighlight != null)
            OnShowHighlight(a_type);
    }

    public void PopHighlight(bool a_popAll = false)
    {
        if(OnHideHighlight != null)
            OnHideHighlight(a_popAll);
    }

    /// <summary>
    /// Counts nested new-card states. PopNew stops at zero, so an extra pop leaves 0, and both
    /// events still fire either way.
    /// </summary>
    public void PushNew()
    {
        m_newCounter++;

        if (OnPushNew != null)
        {
            OnPushNew(this);
        }
    }

    public void PopNew()
    {
        m_newCounter--;
        if (m_newCounter < 0)
        {
            m_newCounter = 0;
        }

        if (OnPopNew != null)
        {
            OnPopNew(this);
        }
    }

#endregion

    #region Loading and saving
    /// <summary>
    /// Starts from a copy of the current data. The title key is saved only when an override title
    /// is set, and an empty string otherwise. Blackboard and sort method state are added when those
    /// components exist.
    /// </summary>
    public virtual CardData Save()
    {
        CardData save = new CardData(CardData);
        
        string titleKey = string.Empty;
        if (m_overrideTitle != null)
        {
            titleKey = m_overrideTitle.Key;
        }

        save.Title = titleKey;
        
        if (m_blackboard != null)
        {
            save.BlackboardData = m_blackboard.Save();
        }
        
        // Sort method
        CardSortMethod sortMethod = GetComponent<CardSortMethod>();
        if (sortMethod != null)
        {
            save.SortMethodData = sortMethod.Save();
        }

        return save;
    }

    /// <summary>
    /// CardData gets a clone made through CloneCardData. An empty title in the data leaves any
    /// override title already set in place. A MapAppendage component is added when the data asks
    /// for one and none exists. The mark is resolved only when AssetManager is available.
    /// </summary>
    public virtual void Load(CardData a_data)
    {
        CardData = CloneCardData(a_data);
        
        if (!string.IsNullOrEmpty(a_data.Title))
        {
            SetOverrideTitle(a_data.Title);
        }

        if (m_blackboard != null)
        {
            m_blackboard.Load(CardData.BlackboardData);
        }

        if (CardData.MapAppendage && this.GetComponent<MapAppendage>() == null)
        {
            gameObject.AddComponent<MapAppendage>();
        }

        // Sort method
        if (CardData.SortMethodData != null)
        {
            CardSortMethod.Load(this, CardData.SortMethodData);
        }
        
        // Card Mark data
        if (!string.IsNullOrEmpty(CardData.MarkId) && AssetManager.Instance != null)
        {
            m_mark = AssetManager.Instance.CardMarks.GetById(CardData.MarkId);
        }
    }

    /// <summary>
    /// Subclasses can return their own CardData type here.
    /// </summary>
    public virtual CardData CloneCardData(CardData a_data)
    {
        return new CardData(a_data);
    }
    #endregion
    
    #region IStringLibrary
    /// <summary>
    /// Returns the first clip whose Id equals a_id, or null when none matches.
    /// </summary>
    public VoiceClip GetBespokeVoiceClip(string a_id)
    {
        for (int i = 0; i < m_bespokeVoiceClips.Length; i++)
        {
            BespokeVoiceClip clip = m_bespokeVoiceClips[i];
            if(clip.Id == a_id)
            {
                return clip.Clip;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads and writes CardData directly, so Save keeps the value.
    /// </summary>
    public int Difficulty
    {
        get
        {
            return CardData.Difficulty;
        }
        set
        {
            CardData.Difficulty = value;
        }
    }
    
    /// <summary>
    /// Returns null without an appearance. The same instance id hash as Darken picks the material
    /// variant.
    /// </summary>
    public Material GetDefaultMaterial()
    {
        if (Appearance == null)
        {
        	return null;
        }
        return Appearance.GetMaterial(Rarity, CardData.InstanceId.GetHashCode());
    }
    
    #endregion

    
    #region Events
    // ================================================================
    // events
    // ================================================================
    
    public void SubscribeEventListeners()
    {
        // Registers this card's own listener list, with this card's CanTriggerEvents as a
        // condition.
        SubscribeEventListeners(this, m_eventListeners);
    }
    
    public void UnsubscribeEventListeners()
    {
        // Removes this card's own listener list and its condition.
        UnsubscribeEventListeners(this, m_eventListeners);
    }
    
    #endregion
    
    /// <summary>
    /// Raises OnSeen. Nothing else happens here.
    /// </summary>
    public void OnSee()
    {
        if (OnSeen != null)
        {
            OnSeen(this);
        }
    }
    
    /// <summary>
    /// Seeds a work list with tasks from direct holders and expanded proxies. The list is then
    /// processed from the front: a task already seen is skipped, otherwise its nested holder or
    /// proxy tasks are appended, and a non-null task is added to the result. For example, if a
    /// listener holds tasks A and B and A also holds B, B appears in the result once.
    /// </summary>
    public List<Task> GetAllTasks()
    {
        List<Task> cardTasks = new List<Task>();
            
        IEnumerable<ITaskHolder> taskHolders = EnumerateTaskHolders();
        foreach (ITaskHolder taskHolder in taskHolders)
        {
            cardTasks.AddRange(taskHolder.Tasks);
        }
        
        IEnumerable<ITaskHolderProxy> taskHolderProxies = EnumerateTaskHolderProxies();
        foreach (ITaskHolderProxy taskHolderProxy in taskHolderProxies)
        {
            ProcessTaskHolderProxy(taskHolderProxy, cardTasks);
        }
        
        List<Task> allTasks = new List<Task>();
        HashSet<Task> tasksEncountered = new HashSet<Task>();
        
        while(cardTasks.Count > 0)
        {
            Task cardTask = cardTasks[0];
            if (!tasksEncountered.Contains(cardTask))
            {
                tasksEncountered.Add(cardTask);
                
                ITaskHolder taskHolder = cardTask as ITaskHolder;
                if (taskHolder != null)
                {
                    cardTasks.AddRange(taskHolder.Tasks);
                }
                
                ITaskHolderProxy taskHolderProxy = cardTask as ITaskHolderProxy;
                if (taskHolderProxy != null)
                {
                    ProcessTaskHolderProxy(taskHolderProxy, cardTasks);
                }

                if (cardTask != null)
                {                
                    allTasks.Add(cardTask);
                }
            }

            cardTasks.RemoveAt(0);
        }
        
        return allTasks;
    }

    /// <summary>
    /// Yields non-null event listeners, then non-null meta modifiers when this card implements
    /// IMetaModifierOwner.
    /// </summary>
    protected virtual IEnumerable<ITaskHolder> EnumerateTaskHolders()
    {
        for (int i = 0; i < m_eventListeners.Count; i++)
        {
            EventListener eventListener = m_eventListeners[i];
            if (eventListener != null)
            {
                yield return eventListener;
            }
        }
        
        IMetaModifierOwner metaModifierOwner = this as IMetaModifierOwner;
        if (metaModifierOwner != null)
        {
            List<MetaModifier> metaModifiers = metaModifierOwner.MetaModifiers;
            for (int i = 0; i < metaModifiers.Count; i++)
            {
                MetaModifier metaModifier = metaModifiers[i];
                if (metaModifier != null)
                {
                    yield return metaModifier;
                }
            }
        }
    }
    
    /// <summary>
    /// The base class has no proxies.
    /// </summary>
    protected virtual IEnumerable<ITaskHolderProxy> EnumerateTaskHolderProxies()
    {
        yield break;
    }
    
    /// <summary>
    /// Adds tasks from every holder the proxy returns, then recurses depth-first into nested
    /// proxies.
    /// </summary>
    private void ProcessTaskHolderProxy(ITaskHolderProxy a_taskHolderProxy, List<Task> a_tasks)
    {
        foreach (ITaskHolder taskHolder in a_taskHolderProxy.GetTaskHolders())
        {
            a_tasks.AddRange(taskHolder.Tasks);
        }
        
        foreach (ITaskHolderProxy taskHolderProxy in a_taskHolderProxy.GetTaskHolderProxies())
        {
            ProcessTaskHolderProxy(taskHolderProxy, a_tasks);
        }
    }
    
    public IEnumerable<Card> GetAllCards()
    {
        List<Task> tasks = GetAllTasks();
        return GetAllCards(tasks);
    }
    
    /// <summary>
    /// Collects cards from direct holders (the card's alias, and blackboard cards), from proxies
    /// such as the token owner, and from any given task that is a card holder or proxy. Duplicates
    /// are removed with Distinct.
    /// </summary>
    public IEnumerable<Card> GetAllCards(List<Task> a_cardTasks)
    {
        List<Card> cards = new List<Card>();
        
        IEnumerable<ICardHolder> cardHolders = EnumerateCardHolders();
        foreach (ICardHolder cardHolder in cardHolders)
        {
            cards.AddRange(cardHolder.GetCards());
        }
		
        IEnumerable<ICardHolderProxy> cardHolderProxies = EnumerateCardHolderProxies();
        foreach (ICardHolderProxy cardHolderProxy in cardHolderProxies)
        {
            ProcessCardHolderProxy(cardHolderProxy, cards);
        }
        
        for (int i = 0; i < a_cardTasks.Count; i++)
        {
            Task cardTask = a_cardTasks[i];
            
            ICardHolder cardHolder = cardTask as ICardHolder;
            if (cardHolder != null)
            {
                cards.AddRange(cardHolder.GetCards());
            }
                    
            ICardHolderProxy cardHolderProxy = cardTask as ICardHolderProxy;
            if (cardHolderProxy != null)
            {
                ProcessCardHolderProxy(cardHolderProxy, cards);
            }
        }
        
        return cards.Distinct();
    }
    
    /// <summary>
    /// The card is listed first, so its alias is included. A blackboard is wrapped so that card
    /// references stored on it count too.
    /// </summary>
    protected virtual IEnumerable<ICardHolder> EnumerateCardHolders() 
    {
        yield return this;

        if (m_blackboard != null)
        {
            yield return new BlackboardCardHolder(m_blackboard);
        }
    }
    
    /// <summary>
    /// The token owner is searched as a proxy when one is set.
    /// </summary>
    protected virtual IEnumerable<ICardHolderProxy> EnumerateCardHolderProxies() 
    {
        if (m_tokenOwner != null)
        {                    
            yield return m_tokenOwner;
        }
    }
    
    /// <summary>
    /// Same depth-first expansion as ProcessTaskHolderProxy, applied to cards.
    /// </summary>
    private void ProcessCardHolderProxy(ICardHolderProxy a_cardHolderProxy, List<Card> a_cards)
    {
        foreach (ICardHolder cardHolder in a_cardHolderProxy.GetCardHolders())
        {
            a_cards.AddRange(cardHolder.GetCards());
        }
        
        foreach (ICardHolderProxy cardHolderProxy in a_cardHolderProxy.GetCardHolderProxies())
        {
            ProcessCardHolderProxy(cardHolderProxy, a_cards);
        }
    }
    
    public IEnumerable<CardSet> GetAllCardSets()
    {
        List<Task> tasks = GetAllTasks();
        return GetAllCardSets(tasks);
    }
    
    /// <summary>
    /// Same gathering as GetAllCards, but proxies are opened only one level deep and not
    /// recursively. The result is distinct.
    /// </summary>
    public IEnumerable<CardSet> GetAllCardSets(List<Task> a_cardTasks)
    {
        List<CardSet> cardSets = new List<CardSet>();
        
        IEnumerable<ICardSetHolder> cardSetHolders = EnumerateCardSetHolders();
        foreach (ICardSetHolder cardSetHolder in cardSetHolders)
        {
            cardSets.AddRange(cardSetHolder.GetCardSets());
        }
        
        IEnumerable<ICardSetHolderProxy> cardSetHolderProxies = EnumerateCardSetHolderProxies();
        foreach (ICardSetHolderProxy cardSetHolderProxy in cardSetHolderProxies)
        {
            foreach (ICardSetHolder cardSetHolder in cardSetHolderProxy.GetCardSetHolders())
            {
                cardSets.AddRange(cardSetHolder.GetCardSets());
            }
        }
        
        for (int i = 0; i < a_cardTasks.Count; i++)
        {
            Task cardTask = a_cardTasks[i];
            
            ICardSetHolder cardSetHolder = cardTask as ICardSetHolder;
            if (cardSetHolder != null)
            {
                cardSets.AddRange(cardSetHolder.GetCardSets());
            }
            
            ICardSetHolderProxy cardSetHolderProxy = cardTask as ICardSetHolderProxy;
            if (cardSetHolderProxy != null)
            {
                IEnumerable<ICardSetHolder> subCardSetHolders = cardSetHolderProxy.GetCardSetHolders();
                foreach (ICardSetHolder subCardSetHolder in subCardSetHolders)
                {
                    cardSets.AddRange(subCardSetHolder.GetCardSets());
                }
            }
        }
        
        return cardSets.Distinct();
    }
    
    /// <summary>
    /// The blackboard wrapper also serves as a card set holder.
    /// </summary>
    protected virtual IEnumerable<ICardSetHolder> EnumerateCardSetHolders() 
    {
        if (m_blackboard != null)
        {
            yield return new BlackboardCardHolder(m_blackboard);
        }
    }
    
    protected virtual IEnumerable<ICardSetHolderProxy> EnumerateCardSetHolderProxies() 
    {
        yield break;
    }

    /// <summary>
    /// Runs the discard reset without moving the card.
    /// </summary>
    public void TriggerDiscard()
    {
        OnDiscard();
    }
    
    /// <summary>
    /// A rarity override marked as one-shot is cleared, and the appearance is resolved again for
    /// the base rarity. The blackboard goes back to its defaults, and its fields are then refilled
    /// from the card and its traits and reapplied, as in creation.
    /// </summary>
    protected virtual void OnDiscard() 
    {
        if (CardData.ResetOverrideOnDiscard)
        {
            CardData.OverrideRarity = -1;
            CardData.ResetOverrideOnDiscard = false;
            
            Appearance = AppearanceLink.Resolve();
        }

        if (m_blackboard != null)
        {
            m_blackboard.ResetToDefault();
            UpdateBBFields();
            
            BlackboardInit bbi = m_blackboard.GetComponent<BlackboardInit>();
            if (bbi != null)
            {
                bbi.UpdateBBFields();
                bbi.Apply();
            }
        }
    }

    /// <summary>
    /// Fills the blackboard from this card's fields first and from its traits after.
    /// </summary>
    public void UpdateBBFields()
    {
        BBParameter.SetBBFields(this, m_blackboard);
        
        UpdateTraitBBFields();
    }
    
    public virtual void UpdateTraitBBFields()
    {
        // Uses every trait in m_cardTraits, including ones that CardTraits hides as not visible.
        CardTrait.UpdateBBFields(m_cardTraits, m_blackboard, gameObject);
    }

    /// <summary>
    /// Side effect: records the card id as the token appearance owner when an appearance is
    /// returned, and an empty string when none is. The appearance is returned when the owner forces
    /// it or the profile can still get tokens.
    /// </summary>
    public virtual TokenAppearance GetTokenAppearance()
    {
        if (TokenOwner != null)
        {
            if (TokenOwner.ForceTokenAppearance || global::TokenOwner.CanGiveTokens(TokenOwner, ProfileManager.Instance.Profile))
            {
                m_tokenAppearanceOwner = CardData.Id;
                return TokenOwner.AppearancePrefab;
            }
        }
        m_tokenAppearanceOwner = string.Empty;
        return null;
    }

    /// <summary>
    /// The shard appearance needs a shard type that the profile can still get and that does not
    /// match the current bet type. While shards are disabled, null is returned and the stored owner
    /// id is left unchanged.
    /// </summary>
    public virtual TokenAppearance GetShardAppearance()
    {
        if (!ShardManager.DISABLE_SHARDS)
        {
            if(ShardType != null && ShardManager.CanGiveShard(this, ProfileManager.Instance.Profile) && !ShardManager.Instance.MatchesBetType(this))
            {
                m_shardAppearanceOwner = CardData.Id;
                return ShardType.ShardAppearance;
            }
            m_shardAppearanceOwner = string.Empty;
        }
        return null;
    }
    
    public Blackboard Blackboard
    {
        get { return m_blackboard; }
    }

    public virtual string TitlePreview
    {
        get { return m_titleVariableString.GetPreview(this.StringLibrary); }
    }

    public CardTemplate CardTemplate
    {
        get { return m_cardTemplate; }
    }

    public UISelectable Selectable
    {
        get { return m_selectable; }
    }

    public MotionController MotionController
    {
        get { return m_motionController; }
    }

    public CardContainer Container
    {
        get { return m_container; }
    }

    /// <summary>
    /// Reads the template's collider, so it needs the template to be shown.
    /// </summary>
    public Vector3 Size
    {
        get { return BoxCollider.size; }
    }

    public bool Flipped
    {
        get { return m_flipped; }
        set { m_flipped = value; }
    }

    public CardMark Mark
    {
        get { return m_mark; }
    }

    public virtual string OnMinigameChooseEffect
    {
        get { return "minigame_chosen"; }
    }

    public virtual string OnMinigameWheelEffect
    {
        get { return "minigame_chosen_wheel"; }
    }


    public VoiceClip ActivationVoiceClip
    {
        get
        {
            return m_activationVoiceClip;
        }
    }

    public VoiceClip ZoomVoiceClip
    {
        get
        {
            return m_zoomVoiceClip;
        }
    }

    public VoiceClip AddToDeckVoiceClip
    {
        get
        {
            return m_addToDeckVoiceClip;
        }
    }

    public VoiceClip TokenWinVoiceClip
    {
        get
        {
            return m_tokenWinVoiceClip;
        }
    }

    public VoiceClip TokenLoseVoiceClip
    {
        get
        {
            return m_tokenLoseVoiceClip;
        }
    }

    public VoiceClip TokenActivateVoiceClip
    {
        get
        {
            return m_tokenActivateVoiceClip;
        }
    }

    /// <summary>
    /// Activate skips a card that reports false here. The base class always allows activation.
    /// </summary>
    public virtual bool CanActivate
    {
        get
        {
            return true;
        }
    }
    
    protected void UpdateArtFill(float a_value)
    {
        if(OnUpdateArtFill != null)
        {
            OnUpdateArtFill(a_value);
        }
    }

    public string CachedTitle
    {
        get { return m_cachedTitle; }
    }

    private void CacheTitle()
    {
        m_cachedTitle = GetCacheTitle();
    }
    
    public virtual IStringLibraryReader SimpleTypeDesc
    {
        get { return null; }
    }

    public virtual object[] DetailedTypeDescParams
    {
        get { return null; }
    }
    
    /// <summary>
    /// A null key clears the override, so Title falls back to the variable string. The cached title
    /// is refreshed before OnTitleSet so listeners read the new value.
    /// </summary>
    private void SetOverrideTitle(string a_key)
    {
        if (a_key != null)
        {
            m_overrideTitle = new StringLink(a_key);
            
        }
        else
        {
            m_overrideTitle = null;
        }
        CacheTitle();

        if (OnTitleSet != null)
        {
            OnTitleSet(this, Title);
        }
    }
    
    /// <summary>
    /// A null reader clears the override. Otherwise only its key is kept, wrapped in a new
    /// StringLink.
    /// </summary>
    public void SetOverrideTitle(IStringLibraryReader a_reader)
    {
        string key = null;
        if (a_reader != null)
        {
            key = a_reader.Key;
        }
        
        SetOverrideTitle(key);
    }
        
    /// <summary>
    /// The override title when one is set, otherwise the default variable string.
    /// </summary>
    public IStringLibraryReader Title
    {
        get
        {
            if (m_overrideTitle != null)
            {
                return m_overrideTitle;
            }
            return m_titleVariableString;
        }
    }
        
    public virtual CardType CardType
    {
        get
        {
            return CardType.Generic;
        }
    }
        
    public virtual IStringLibraryReader CardTypeString
    {
        get
        {
            return null;
        }
    }
        
    public virtual object[] CardTypeStringParams
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Any non-negative override is cast to CardRarity. A stored value of -1 means no override, so
    /// the base m_rarity is returned.
    /// </summary>
    public CardRarity Rarity
    {
        get
        {
            if (CardData.OverrideRarity >= 0)
            {
                return (CardRarity)CardData.OverrideRarity;
            }
            return m_rarity;
        }
    }

    /// <summary>
    /// Computed lazily. While the card has no token appearance the value stays empty, so every read
    /// calls GetTokenAppearance again.
    /// </summary>
    public string TokenAppearanceOwner
    {
        get 
        {
            if (string.IsNullOrEmpty(m_tokenAppearanceOwner))
            {
                GetTokenAppearance();
            }
            
            return m_tokenAppearanceOwner; 
        }
    }

    /// <summary>
    /// Lazy in the same way, through GetShardAppearance.
    /// </summary>
    public string ShardAppearanceOwner
    {
        get
        {
            if (string.IsNullOrEmpty(m_shardAppearanceOwner))
            {
                GetShardAppearance();
            }

            return m_shardAppearanceOwner;
        }
    }

    /// <summary>
    /// Changing the appearance updates the material of a shown template. Assigning the same
    /// appearance again does nothing.
    /// </summary>
    public CardAppearance Appearance
    {
        get
        {
            return m_appearance;
        }
        set 
        {
            if (m_appearance != value)
            {
                m_appearance = value;
                if (m_cardTemplate != null)
                {
                    m_cardTemplate.CardMaterial = GetDefaultMaterial();
                }
            }
        }
    }
    
    /// <summary>
    /// Compares with the serialized default link, not with what AppearanceLink currently resolves
    /// to, so a rarity-specific appearance reports false.
    /// </summary>
    public bool IsDefaultAppearance
    {
        get
        {
            return m_appearance != null && m_appearance.AssetGuid == m_appearanceLink.AssetGuid;
        }
    }
    
    /// <summary>
    /// Looked up on first use. When no LocalStringLibrary exists, it stays null and is looked up
    /// again on the next read.
    /// </summary>
    public StringLibrary StringLibrary
    {
        get
        {
            if (m_stringLibrary == null)
            {
                m_stringLibrary = GetComponent<LocalStringLibrary>();
            }
            
            return m_stringLibrary;
        }
    }

    /// <summary>
    /// Newest history entry, or null when the history is empty.
    /// </summary>
    public ContainerHistory LastContainer
    {
        get
        {
            if (m_containerHistory.Count > 0)
            {
                ContainerHistory lastContainerHistory = m_containerHistory[m_containerHistory.Count - 1];
                return lastContainerHistory;
            }
            return null;
        }
    }

    /// <summary>
    /// Dereferences the template, so it needs Show to have run. It is null when the collider is not
    /// a BoxCollider.
    /// </summary>
    public BoxCollider BoxCollider
    {
        get
        {
            return m_cardTemplate.GetComponent<Collider>() as BoxCollider;            
        }
    }    
    
    /// <summary>
    /// Always false, whatever the multiplier.
    /// </summary>
    public bool CanBuy(float a_costMultiplier)
    {
        return false;
    }
    
    /// <summary>
    /// Always false.
    /// </summary>
    public bool CanSell()
    {
        return false;
    }    

    /// <summary>
    /// A null or empty value falls back to the default name. The same rule holds for SelectEffect
    /// and CancelEffect.
    /// </summary>
    public string HoverEffect
    {
        get
        {
            return m_hoverEffect;
        }
        set
        {
            m_hoverEffect = (!string.IsNullOrEmpty(value)) ? value : m_defaultSelectEffect;
        }
    }

    public string SelectEffect
    {
        get
        {
            return m_selectEffect;
        }
        
        set
        {
            m_selectEffect = (!string.IsNullOrEmpty(value)) ? value : m_defaultClickEffect;
        }
    }

    public string CancelEffect
    {
        get
        {
            return m_cancelEffect;
        }
        
        set
        {
            m_cancelEffect = (!string.IsNullOrEmpty(value)) ? value : m_defaultCancelEffect;
        }
    }
    
    /// <summary>
    /// Resolution order is the card's own entry for the current rarity with a non-null link, then
    /// the CardManager table for card type and rarity, then the default link. For example, a
    /// Platinum card with no Platinum entry uses the manager's Platinum appearance for its type
    /// when there is one.
    /// </summary>
    protected virtual CardAppearanceLink AppearanceLink
    {
        get
        {
            for (int i = 0; i < m_rarityAppearanceLink.Length; i++)
            {
                if (m_rarityAppearanceLink[i].rarity == Rarity 
                      && m_rarityAppearanceLink[i].link != null)
                {
                    return m_rarityAppearanceLink[i].link;
                } 
            }

            CardManager cardManager = CardManager.Instance;
            if (cardManager != null)
            {
                CardAppearanceLink appearanceLink = cardManager.RarityAppearances.GetAppearanceLink(CardType, Rarity);
                if (appearanceLink != null)
                {
                    return appearanceLink;
                }
            }                     
            
            return m_appearanceLink;
        }
    }
    
    public int SeenPriority { get { return m_seenPriority; } }
    
    public int UnseenPriority { get { return m_unseenPriority; } }
    
    public ICardProcessorOwner ActivationOwner
    {
        get { return m_activationOwner; }
    }
    
    public CardActivationConfig ActivationConfig
    {
        get { return m_activationConfig; }
    }
    
    public CompanionCardRequirement CompanionCardRequirement
    {
        get { return m_companionCardRequirement; }
    }
    
    /// <summary>
    /// The base class returns true, so IsSeen treats every card as seen unless a subclass overrides
    /// this.
    /// </summary>
    public virtual bool AlwaysSeen
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The live list is returned, so changes made by callers affect Back and LastContainer.
    /// </summary>
    public List<ContainerHistory> History
    {
        get
        {
            return m_containerHistory;
        }
    }

    public StringLink PinnedTip
    {
        get { return m_pinnedTip; }
    }
    
    public virtual string CardArt
    {
        get
        {
            return m_cardArt;
        }
    }
    
    public virtual string BrimstoneCardArt
    {
        get
        {
            return m_brimstoneCardArt;
        }
    }
    public TokenOwner TokenOwner
    {
        get { return m_tokenOwner; }
        set { m_tokenOwner = value; }
    }

    public virtual System.Type ActivationConfigType
    {
        get
        {
            return typeof(CardActivationConfig);
        }
    }

    public virtual string Sting
    {
        get
        {
            return m_customSting;
        }
    }
    
    // Check if we have some addon content we need to give player;
    public AddonContent AddonContentComponent
    {
        get { return m_addonContent; }
        set { m_addonContent = value; }
    }

    public bool DontBetToken
    {
        get
        {
            return m_dontBetToken;
        }
    }
    
    public CardRarity BaseRarity
    {
        get
        {
            return m_rarity;
        }
    }

    public int NewCounter
    {
        get
        {
            return m_newCounter;
        }
    }

    public List<EventListener> EventListeners
    {
        get { return m_eventListeners; }
    }

    public CardLink Alias
    {
        get
        {
            return m_alias;
        }
    }
    
    /// <summary>
    /// The card can give tokens only when it has a token owner and the profile can still receive
    /// tokens from it.
    /// </summary>
    public bool CanGiveTokens
    {
        get
        {
            return !ReferenceEquals(m_tokenOwner, null) && global::TokenOwner.CanGiveTokens(m_tokenOwner, ProfileManager.Instance.Profile);
        }
    }
    
    /// <summary>
    /// Resolved again on every read.
    /// </summary>
    public ShardType ShardType
    {
        get { return m_shardType.Resolve(); }
    }
    
    public int OriginalScoreValue
    {
        get
        {
            return CardData.ScoreValue;
        }
    }

    /// <summary>
    /// -1 marks no modified score. For example, a base score of 5 with a modified score of -1 gives
    /// 5, while a modified score of 8 gives 8.
    /// </summary>
    public int ScoreValue
    {
        get
        {
            return (CardData.ModifiedScoreValue != -1) ? CardData.ModifiedScoreValue : CardData.ScoreValue;
        }
    }
    
    /// <summary>
    /// Yields only the traits that report themselves visible for this card. Keywords, Validatables
    /// and the trait checks all read through this filter.
    /// </summary>
    public virtual IEnumerable<CardTrait> CardTraits
    {
        get 
        {
            for (int i = 0; i < m_cardTraits.Count; i++)
            {
                if (m_cardTraits[i].Trait.IsVisible(this))
                {
                    yield return m_cardTraits[i];        
                }
            }
        }
    }
    
    /// <summary>
    /// The base class has no external traits.
    /// </summary>
    public virtual IEnumerable<CardTrait> ExternalCardTraits
    {
        get
        {
            return Enumerable.Empty<CardTrait>();
        }
    }
    
    public IStatModSource StatModSource
    {
        get { return this; }
    }

    #region ISerializationCallbackReceiver
    /// <summary>
    /// When no JSON is stored, the m_titleVariableString that Unity deserialized stays as it is.
    /// </summary>
    public virtual void OnAfterDeserialize()
    {
        // Manually deserializing variable strings because they need to be created with their type parameter
        if (!string.IsNullOrEmpty(m_serializedTitle))
        {
            m_titleVariableString = JSONSerializer.Deserialize<VariableString>(m_serializedTitle);
        }
    }

    public virtual void OnBeforeSerialize()
    {
    }
    #endregion

    #region IKeywordOwner
    /// <summary>
    /// Yields the card's own keywords, then keywords from visible traits, then keywords from
    /// listeners. Duplicates are kept.
    /// </summary>
    public virtual IEnumerable<Keyword> Keywords
    {
        get
        {
            for (int i =0; i < m_keywords.Count; i++)
            {
                yield return m_keywords[i];
            }
            
            foreach (CardTrait cardTrait in CardTraits)
            {
                foreach (Keyword keyword in cardTrait.Trait.Keywords)
                {
                    yield return keyword;
                }
            }
            
            for (int i =0; i < m_eventListeners.Count; i++)
            {
                EventListener listener = m_eventListeners[i];
                foreach (Keyword keyword in listener.Keywords)
                {
                    yield return keyword;
                }
            }
        }
    }
    #endregion IKeywordOwner

    #region IValidatable
    /// <summary>
    /// Yields TokenOwner even when it is null, then each visible trait.
    /// </summary>
    public virtual IEnumerable<IValidatable> Validatables
    {
        get
        {
            yield return TokenOwner;
            
            foreach (CardTrait cardTrait in CardTraits)
            {
                yield return cardTrait;
            }
        }
    }

    /// <summary>
    /// Reports more than one blackboard, then each task error together with the encounter owner.
    /// Blackboard fields are refreshed before the trait check so traits hold current values.
    /// Without a callback, failures are not reported.
    /// </summary>
    public virtual void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null)
    {
        Blackboard[] bbs = GetComponents<Blackboard>();
        if (bbs.Length > 1 && a_failCallback != null)
        {
            string msg = "Card as multiple blackboards";
            a_failCallback(this, msg);
        }
        
        EncounterCard encounterCard = this as EncounterCard;
        List<Task> tasks = GetAllTasks();
        for (int i = 0; i < tasks.Count; i++)
        {
            if (encounterCard != null)
            {
                // While in the editor we don't attached to a proper Owner.
                // Therefor, the task is sometimes incapable of finding the correct blackboard. 
                // This retrieves the actual Owner from the encounter prefab and sets it.
                // Note this can't be done during edit-time.
                var prefab = encounterCard.EncounterPrefab;
                if (prefab)
                    tasks[i].SetOwnerSystem(prefab.graph);
            }

            string msg = tasks[i].Validate();
            if (!string.IsNullOrEmpty(msg) && a_failCallback != null)
            {
                a_failCallback(this, " Card (owner: " + (encounterCard != null ? encounterCard.Design.Owner.ToString() : "N/A") + ") has TASK ERROR: " + msg );
            }
        }

        // Note: Update all BB fields so that they can be validated in their "Validate" method.
        UpdateBBFields();
        
        foreach (CardTrait cardTrait in CardTraits)
        {
            if ((cardTrait == null || cardTrait.Trait == null) && a_failCallback != null)
            {
                string msg = "Card has a null CardTrait";
                a_failCallback(this, msg);
            }
        }
    }
    #endregion IValidatable

    #region IAsset Members
    /// <summary>
    /// Empty while the card has no data.
    /// </summary>
    public string AssetId
    {
        get
        {
            return (CardData == null) ? string.Empty : CardData.Id;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }
    #endregion IAsset Members

    #region IVoiceClipOwner Members
    /// <summary>
    /// Always yields the six fixed clips, even null ones, then each bespoke clip when the array
    /// exists.
    /// </summary>
    public virtual IEnumerable<IVoiceClip> VoiceClips
    {
        get
        {
           yield return m_activationVoiceClip;
           yield return m_zoomVoiceClip;
           yield return m_addToDeckVoiceClip;
           yield return m_tokenWinVoiceClip;
           yield return m_tokenLoseVoiceClip;
           yield return m_tokenActivateVoiceClip;
            
            // generic voice clips
            if (m_bespokeVoiceClips != null)
            {
                foreach (Card.BespokeVoiceClip bespokeVoiceClip in m_bespokeVoiceClips)
                {
                    yield return bespokeVoiceClip.Clip;                    
                }
            }
        }
    }
    #endregion IVoiceClipOwner Members

    #region ILanguageObserver Members
    /// <summary>
    /// The title is cached again in the new language. The language argument is not used.
    /// </summary>
    public void OnLanguageChanged(string a_language)
    {
        CacheTitle();
    }
    #endregion ILanguageObserver Members

    #region ICardHolder Members
    /// <summary>
    /// A card without an alias yields nothing.
    /// </summary>
    public virtual IEnumerable<Card> GetCards()
    {        
        if (!Alias.IsNull)
            yield return Alias.Resolve();
    }
    #endregion ICardHolder Members
    
    /// <summary>
    /// Filled by Deal(CardBatchDeal.Data) and emptied by StaticReset.
    /// </summary>
    public static List<CardBatchDeal> BatchDeals = new List<CardBatchDeal>();
    
    /// <summary>
    /// Does nothing when the resolved appearance is already current. Otherwise it assigns the
    /// appearance and rebuilds a shown template. With a_triggerString it plays the sting and then a
    /// rarity effect named after the lowercased rarity, for example "rarity_set_platinum".
    /// </summary>
    public void UpdateRarityAppearance(bool a_triggerString = false)
    {
        CardAppearance appearance = AppearanceLink.Resolve();
        if (m_appearance != appearance)
        {
            Appearance = appearance;
            if (CardTemplate != null)
            {
                BuildCardTemplate();
            }
    
            if (a_triggerString)
            {
                TriggerSting(Sting);
            
                TriggerEffect("rarity_set_"+Rarity.ToString().ToLower());            
            }
        }
    }

    /// <summary>
    /// Wraps Card.Activate for a sequence. Begin stores the sequence callback and starts
    /// activation, and the card passed back on completion is ignored.
    /// </summary>
    public class ActivateSequenceable : ISequencable
    {
        private Card                        m_card;
        private ICardProcessorOwner         m_owner;
        private Action                      m_callback;

        public ActivateSequenceable(Card a_card, ICardProcessorOwner a_owner)
        {
            m_card = a_card;
            m_owner = a_owner;
        }

        private void OnActivateComplete(Card a_card)
        {
            m_callback();
        }

        public void Begin(Action a_callback)
        {
            m_callback = a_callback;
            Activate(m_card, m_owner, OnActivateComplete);
        }

        /// <summary>
        /// Always valid.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }
    }

    /// <summary>
    /// Carries one move through Deal. An Index of -1 appends, a null FlightPath is computed inside
    /// Deal, and a skipped Transition forces Duration to 0. Callback runs whether or not the card
    /// moves.
    /// </summary>
    public class DealData
    {
        public Card             Card;
        public CardContainer    ToContainer;
        public int              Index = -1;
        public float            Duration = 0.5f;
        public bool             Arrange = true;
        public FlightPath       FlightPath;
        public Action<Card, CardContainer> Callback;
        public ITransition      Transition;

        public string           ContainerArriveEffect;
        public string           ContainerLeaveEffect;
    }
}
