/*
 * Keeps an ordered list of cards for one on-screen pile or hand, where index 0 is the bottom and
 * the last element is the top, and moves each card to the pose its layout gives it. A card enters
 * in two steps: AcquireCard does the bookkeeping, selection wiring and events, and
 * TransitionCardIn arranges the card and can reposition its neighbours. A card leaves the same way
 * through ReleaseCard and then TransitionCardOut. The layout is instantiated from a prefab and
 * supplies each card's position, rotation, scale and visibility, while RepositionCards creates a
 * process that Update polls until it finishes. The static GetCard draws a card from a container,
 * then its refill container, then a fallback card set.
 */
using Fentera.UI;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class CardContainer : MonoBehaviour {
    /// <summary>
    /// Prefab that Awake hands to SetLayout; the live instance is held in m_layout.
    /// </summary>
    [SerializeField] protected CardContainerLayout m_layoutPrefab = null;
    [SerializeField] private Transition m_transition = null;
    [SerializeField] private string m_cardPositionFlightPath = null;

    /// <summary>
    /// TransitionCardIn repositions cards above the new index for Subsequent and cards below it for
    /// Previous, and None skips that loop.
    /// </summary>
    [SerializeField] private RepositionOnAddType m_repositionOnAdd = RepositionOnAddType.Subsequent;
    /// <summary>
    /// When a card lands on top, the card that was top before it is repositioned; the same flag
    /// makes TransitionCardOut reposition the new top card after the top card is removed.
    /// </summary>
    [SerializeField] private bool m_repositionTopCardOnAdd = false;

    /// <summary>
    /// When true, every hover change runs a full RepositionCards. The attribute maps data
    /// serialized as m_repositionOnSelection onto this field.
    /// </summary>
    [FormerlySerializedAs("m_repositionOnSelection")]
    [SerializeField] private bool m_repositionOnCardHover = false;

    /// <summary>
    /// Read through HideCards; TransitionCardOut skips Show only when both the source and the
    /// target container have this set.
    /// </summary>
    [SerializeField] private bool m_hideCards = false;

    /// <summary>
    /// Source pile for Refill and for the discard-deck step of GetCard.
    /// </summary>
    [SerializeField] private CardContainer m_refillContainer = null;

    /// <summary>
    /// When TransitionCardOut leaves the container empty, Refill is called.
    /// </summary>
    [SerializeField] private bool m_autoRefill = false;

    /// <summary>
    /// Added runs UpdateCardDarken in TransitionCardIn and Arrived runs it in OnCardArrived. With
    /// no serialized value the field is Arrived, the first enum member.
    /// </summary>
    [SerializeField] private DarkenOn m_darkenOn;

    /// <summary>
    /// Played on arrival unless it is None, and replayed on each visible card when
    /// DisableCards(false) shows the cards again.
    /// </summary>
    [SerializeField] private CardTemplate.IdleAnim m_idleAnim = CardTemplate.IdleAnim.None;

    /// <summary>
    /// Awake looks up a Model on this object when none is assigned; TriggerEffect does nothing
    /// without it.
    /// </summary>
    [SerializeField] protected Model m_model = null;
    /// <summary>
    /// Added to a card's panel depth on transition in and subtracted on transition out, in both
    /// cases only when it is greater than zero.
    /// </summary>
    [SerializeField] private int m_panelDepthOffset = 0;

    [Header("Selection")]
    [SerializeField] private bool m_cardsSelectable = false;
    /// <summary>
    /// Cards are added to this group at their index on acquire and removed on release.
    /// </summary>
    [SerializeField] private UISelectableGroup m_selectableGroup = null;
    [SerializeField] private bool m_cardsSelectableInMotion = false;
    [SerializeField] private bool m_cardsClickableInMotion = true;
    /// <summary>
    /// With m_sendToSelectable, this chooses whether a card's selectable points at the container's
    /// UISelectable, which happens only when that selectable exists and cards are selectable.
    /// </summary>
    [SerializeField] private bool m_proxySelectable = false;
    [SerializeField] private bool m_sendToSelectable = false;
    /// <summary>
    /// Gate for HideSelection. When false, HideSelection is false whatever its conditions return.
    /// </summary>
    [SerializeField] private bool m_hideSelection = false;

    [Header("Effects")]
    [SerializeField] private EffectSet m_effectSet;
    /// <summary>
    /// These three effect names are copied onto each card in AcquireCard. ReleaseCard clears the
    /// hover and cancel names but leaves the select name.
    /// </summary>
    [SerializeField] private string m_cardHoverEffect;
    [SerializeField] private string m_cardSelectEffect;
    [SerializeField] private string m_cardCancelEffect;
    [SerializeField] private bool m_repositionCardsOnRemove = true;
    /// <summary>
    /// Base names for the arrive and leave effects. A suffix chosen from the time since the last
    /// such effect is appended before triggering. A null data value falls back to these names, and
    /// an empty string turns the effect off.
    /// </summary>
    [SerializeField] private string m_arriveEffect = "card_arrive";
    [SerializeField] private string m_leaveEffect = "card_leave";

    /// <summary>
    /// Index 0 is the bottom and the last element is TopCard. Layout positions are computed from
    /// these indices.
    /// </summary>
    protected List<Card> m_cards = new List<Card>();
    /// <summary>
    /// Stays -1 until the first ReleaseCard.
    /// </summary>
    protected int m_lastRemovedIndex = -1;

    /// <summary>
    /// Taken from this object in Awake and may be null; the selection wiring in AcquireCard and
    /// ReleaseCard is skipped while it is.
    /// </summary>
    private UISelectable m_selectable = null;
    private CardContainerLayout m_layout = null;
    /// <summary>
    /// Set only through DisplacementCurve. While it is null, Sort skips the difficulty pass.
    /// </summary>
    private AnimationCurve m_displacementCurve = null;
    /// <summary>
    /// Polled by Update while the component is enabled. Each RepositionCards call overwrites it, so
    /// only the most recent process is polled.
    /// </summary>
    protected RepositionCardsProcess m_repositionCardsProcess = null;

    private CardMotionConfig m_cardMotionConfig = null;

    /// <summary>
    /// Times of the last arrive and leave effects. The elapsed time since each one picks the effect
    /// suffix from ContainerEffectConfig.
    /// </summary>
    private float m_lastTransitionInTime = 0f;
    private float m_lastTransitionOutTime = 0f;
    /// <summary>
    /// Set by Hide and Show and exposed as ContainerHidden.
    /// </summary>
    private bool m_containerHidden = false;

    /// <summary>
    /// Prefab the current layout was built from. Passing the same prefab to SetLayout again returns
    /// the existing instance instead of rebuilding it.
    /// </summary>
    private CardContainerLayout m_currentLayoutPrefab = null;
    /// <summary>
    /// When the prefab differs, the old layout object is destroyed (Unity defers this to the end of
    /// the frame) and the new one is instantiated under this transform. Passing null while no
    /// layout exists returns null, and Layout stays null; the members that call Layout need a live
    /// layout.
    /// </summary>
    public virtual CardContainerLayout SetLayout(CardContainerLayout a_layoutPrefab) {
        if(a_layoutPrefab != m_currentLayoutPrefab) {
            // clean up existing
            if(m_layout != null) {
                GameObject.Destroy(m_layout.gameObject);
            }

            // instantiate new from prefab
            m_layout = ObjectUtils.Instantiate(a_layoutPrefab, transform);
            m_currentLayoutPrefab = a_layoutPrefab;
        }

        return m_layout;
    }

    public List<Card> Cards {
        get { return m_cards; }
    }

    public CardContainerLayout Layout {
        get { return m_layout; }
    }

    /// <summary>
    /// The last list element, or null when the container is empty.
    /// </summary>
    public Card TopCard {
        get { return m_cards.Count > 0 ? m_cards[m_cards.Count - 1] : null; }
    }

    public UISelectable Selectable {
        get { return m_selectable; }
    }

    public UISelectableGroup SelectableGroup {
        get { return m_selectableGroup; }
    }

    public string CardPositionFlightPath {
        get { return m_cardPositionFlightPath; }
        set { m_cardPositionFlightPath = value; }
    }

    public CardContainerLayout LayoutPrefab {
        get {
            return m_layoutPrefab;
        }
    }

    public int LastRemovedIndex {
        get {
            return m_lastRemovedIndex;
        }
    }

    public CardContainer RefillContainer {
        get {
            return m_refillContainer;
        }
    }

    public bool HideCards {
        get {
            return m_hideCards;
        }
    }

    public bool ContainerHidden {
        get {
            return m_containerHidden;
        }
    }

    public AnimationCurve DisplacementCurve {
        set {
            m_displacementCurve = value;
        }
    }

    public bool AutoRefill {
        get {
            return m_autoRefill;
        }
        set {
            m_autoRefill = value;
        }
    }

    public bool RepositionCardsOnRemove {
        get {
            return m_repositionCardsOnRemove;
        }
        set {
            m_repositionCardsOnRemove = value;
        }
    }

    protected string ArriveEffect {
        get {
            return m_arriveEffect;
        }
    }

    protected string LeaveEffect {
        get {
            return m_leaveEffect;
        }
    }

    /// <summary>
    /// A card is added to m_cardAddedOrder in AcquireCard and removed at the end of
    /// TransitionCardIn, so it holds cards acquired but not yet transitioned in. A card is added to
    /// m_cardArrivedOrder in OnCardArrived and removed in TransitionCardOut.
    /// </summary>
    private List<Card> m_cardAddedOrder = new List<Card>();
    private List<Card> m_cardArrivedOrder = new List<Card>();

    /// <summary>
    /// Null when no acquired card is waiting for TransitionCardIn.
    /// </summary>
    public Card LastAddedCard {
        get {
            return m_cardAddedOrder.LastOrDefault();
        }
    }

    public Card LastArrivedCard {
        get {
            return m_cardArrivedOrder.LastOrDefault();
        }
    }

    public delegate void CardDelegate(Card a_card);

    /// <summary>
    /// Acquired fires in AcquireCard, Arrived in OnCardArrived, Released in ReleaseCard, Removed in
    /// the base OnCardRemoved, and CardTransitionInEvent at the end of TransitionCardIn.
    /// </summary>
    public CardDelegate CardAcquiredEvent;
    public CardDelegate CardArrivedEvent;
    public CardDelegate CardReleasedEvent;
    public CardDelegate CardRemovedEvent;
    public CardDelegate CardTransitionInEvent;
    public CardDelegate TransitionCardInEvent;

    public delegate void CardHoveredDelegate(CardContainer a_container, Card a_card, bool a_isOver);

    public CardHoveredDelegate OnCardHoveredEvent;

    public delegate void ContainerCardChangedSelectionDelegate(CardContainer a_container, UISelectable a_from, UISelectable a_to);

    public ContainerCardChangedSelectionDelegate OnCardChangedSelectionEvent;

    /// <summary>
    /// One list shared by every container. The static RepositionCards appends to it and StaticReset
    /// empties it.
    /// </summary>
    public static List<BatchRepositionCardsProcess> BatchRepositionProcesses = new List<BatchRepositionCardsProcess>();

    public CardMotionConfig CardMotionConfig {
        get { return m_cardMotionConfig; }
    }

    public static void StaticReset() {
        BatchRepositionProcesses.Clear();
    }

    /// <summary>
    /// Tries three sources in order. The first is the matching card nearest the top of a_container.
    /// The second, when a_useDiscardDeck is set, is a random matching card from the refill
    /// container. The third, when a_useFallback is set and a Challenge exists, is a new card cloned
    /// from a random non-hidden match in the fallback card sets. Cards flagged InstantiatedOnDemand
    /// are skipped in the first two sources unless a_allowTransientCards is set. Returns null when
    /// no source gives a card.
    /// </summary>
    public static DrawCardInfo GetCard(CardContainer a_container, Func<Card, bool> a_conditions, bool a_useDiscardDeck, bool a_useFallback, bool a_allowTransientCards) {
        // A null condition accepts every card.
        if(a_conditions == null) {
            a_conditions = (Card c) => {
                return true;
            };
        }

        // LastOrDefault returns the last match, so the search favours the top of the pile.
        Card card = a_container.Cards.LastOrDefault(c => a_conditions(c) && (a_allowTransientCards || !c.CardData.InstantiatedOnDemand));
        if(card != null) {
            return new DrawCardInfo(card, a_container, a_container);
        } else if(a_useDiscardDeck && a_container.RefillContainer != null) {
            List<Card> validCards = a_container.RefillContainer.Cards.Where(c => a_conditions(c) && (a_allowTransientCards || !c.CardData.InstantiatedOnDemand)).ToList();
            if(validCards.Count > 0) {
                // The integer Random.Range excludes its upper bound, so with 3 valid cards the
                // index is 0, 1 or 2.
                return new DrawCardInfo(validCards[UnityEngine.Random.Range(0, validCards.Count)], a_container, a_container.RefillContainer);
            }
        }
        // Also reached when the discard-deck step found nothing, as well as when it was not tried.
        if(a_useFallback) {
            List<Card> validCards = new List<Card>();

            Challenge challenge = Challenge.Instance;
            if(challenge != null) {
                List<CardSet> sets = new List<CardSet>();
                foreach(CardSet set in challenge.FallbackCardSets) {
                    sets.Add(set);
                }

                // With no fallback sets on the challenge, the manager's default set is used alone.
                if(sets.Count == 0) {
                    CardSet set = ChallengeManager.Instance.DefaultFallbackCardSet;
                    sets.Add(set);
                }

                for(int i = 0; i < sets.Count; ++i) {
                    CardSet set = sets[i];
                    foreach(Card card1 in set.Cards) {
                        if(!card1.CardData.Hidden) {
                            if(a_conditions(card1)) {
                                validCards.Add(card1);
                            }
                        }
                    }
                }

                if(validCards.Count > 0) {
                    Card randomCard = validCards[UnityEngine.Random.Range(0, validCards.Count)];
                    // The chosen card is a template. Its saved data gets a new GUID instance id so
                    // the clone is told apart from it, and is flagged InstantiatedOnDemand so
                    // Refill destroys it and GetCard ignores it unless transient cards are
                    // allowed.
                    Fentera.Data.CardData card1Data = randomCard.Save();

                    card1Data.InstanceId = System.Guid.NewGuid().ToString();
                    card1Data.InstantiatedOnDemand = true;

                    var newCard = Card.Create(card1Data, a_container, true);
                    Debug.Log("Built " + newCard + " from card set (fallback)");

                    return new DrawCardInfo(newCard, a_container, a_container);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Bundle for ArrangeCard. When Container is set, its virtual Get methods give the target and
    /// OnCardArrived runs at the end; otherwise Layout gives the target and only Callback runs. An
    /// Index of -1 makes ArrangeCard look the card up in Cards.
    /// </summary>
    public class ArrangeData {
        public Card Card;
        public List<Card> Cards;
        public Transform Parent;
        public CardContainer Container;
        public CardContainerLayout Layout;
        public float Duration;
        public FlightPath FlightPath;
        public System.Action<Card, CardContainer, MotionTarget> Callback;
        public string ContainerArriveEffect;
        public int Index = -1;
    }

    /// <summary>
    /// Reparents the card while keeping its world pose, then computes the target. If the card is
    /// not already there, a MotionTarget is set whose completion routes to OnArrangeCardComplete,
    /// and that target is returned. Otherwise completion runs at once and null is returned, so
    /// callers can tell whether anything will move.
    /// </summary>
    public static MotionTarget ArrangeCard(ArrangeData a_arrangeData) {
        // Parent card if necessary
        Transform cardTransform = a_arrangeData.Card.transform;
        Transform actualParent = cardTransform.parent;
        if(actualParent != a_arrangeData.Parent) {
            cardTransform.SetParent(a_arrangeData.Parent, true);
        }

        // fix up index, if needed
        if(a_arrangeData.Index < 0) {
            // IndexOf returns -1 when the card is not in Cards, and that -1 is then passed on to
            // the layout.
            a_arrangeData.Index = a_arrangeData.Cards.IndexOf(a_arrangeData.Card);
        }

        // Get Target
        Vector3 targetPos = new Vector3();
        Quaternion targetRot = new Quaternion();
        Vector3 targetScale = new Vector3();
        if(a_arrangeData.Container != null) {
            targetPos = a_arrangeData.Container.GetCardPosition(a_arrangeData.Card, a_arrangeData.Cards, a_arrangeData.Index);
            targetRot = a_arrangeData.Container.GetCardRotation(a_arrangeData.Card, a_arrangeData.Cards, a_arrangeData.Index);
            targetScale = a_arrangeData.Container.GetCardScale(a_arrangeData.Card, a_arrangeData.Cards);
        }
        else if(a_arrangeData.Layout != null) {
            targetPos = a_arrangeData.Layout.GetPosition(a_arrangeData.Card, a_arrangeData.Cards, a_arrangeData.Index);
            targetRot = a_arrangeData.Layout.GetRotation(a_arrangeData.Card, a_arrangeData.Cards, a_arrangeData.Index);
            targetScale = a_arrangeData.Layout.GetScale(a_arrangeData.Card, a_arrangeData.Cards);
        }

        if(RequiresMotion(a_arrangeData.Card, a_arrangeData.Parent, targetPos, targetRot, targetScale)) {
            // Move card
            var target = new MotionTarget {
                Transform = cardTransform,
                Parent = a_arrangeData.Parent,
                ToPosition = targetPos,
                ToRotation = targetRot,
                ToScale = targetScale,
                Duration = a_arrangeData.Duration,
                FlightPath = a_arrangeData.FlightPath,
                Callback = (m, t) => {
                    OnArrangeCardComplete(t, a_arrangeData);
                }
            };
            // Calls SetTarget directly, unlike RepositionCard, which goes through SetMotionTarget
            // and retargets a card that is already moving.
            a_arrangeData.Card.MotionController.SetTarget(target);
            return target;
        } else {
            OnArrangeCardComplete(null, a_arrangeData);
            return null;
        }
    }

    /// <summary>
    /// Converts the local target into world space through a_parent and compares it with the card's
    /// world position and rotation. Scale is compared locally. Unity's == for Vector3 and
    /// Quaternion allows tiny differences, so a card within rounding of its target counts as in
    /// place.
    /// </summary>
    private static bool RequiresMotion(Card a_card, Transform a_parent, Vector3 a_pos, Quaternion a_rot, Vector3 a_scale) {
        // check move, if not moving we can bail
        Vector3 position = a_pos;
        Quaternion rotation = a_rot;
        if(a_parent != null) {
            position = a_parent.TransformPoint(position);
            rotation = a_parent.rotation * Quaternion.Inverse(rotation);
        }

        if(a_card.transform.position != position) {
            return true;
        }

        if(a_card.transform.rotation != rotation) {
            return true;
        }

        if(a_card.transform.localScale != a_scale) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With a container, OnCardArrived calls Callback itself, so the callback runs once on either
    /// path. Without a container, the callback gets a null container.
    /// </summary>
    private static void OnArrangeCardComplete(MotionTarget a_motionTarget, ArrangeData a_arrangeData) {
        if(a_arrangeData.Container != null) {
            a_arrangeData.Container.OnCardArrived(a_motionTarget, a_arrangeData);
        } else if(a_arrangeData.Callback != null) {
            a_arrangeData.Callback(a_arrangeData.Card, null, a_motionTarget);
        }
    }

    /// <summary>
    /// Only queues the batch process in the shared static list; nothing in this method runs it.
    /// </summary>
    public static void RepositionCards(BatchRepositionCardsProcess.Data a_batchRepositionData) {
        // add batch process
        var process = new BatchRepositionCardsProcess(a_batchRepositionData);
        BatchRepositionProcesses.Add(process);
    }

    /// <summary>
    /// Model and effects are set up before the layout, and the layout before RepositionCards, which
    /// reads it for positions. The closing enabled = false overrides the true that RepositionCards
    /// sets, so the process created here is not polled until a later RepositionCards enables Update
    /// again.
    /// </summary>
    protected virtual void Awake() {
        if(m_model == null) {
            m_model = GetComponent<Model>();
        }

        if(m_model != null) {
            m_model.Init(null, null);
        }

        if(m_effectSet != null) {
            m_effectSet.Init();
        }

        // Setup area
        m_selectable = GetComponent<UISelectable>();

        // Setup layout
        SetLayout(m_layoutPrefab);

        // Determine final container layout and container position.
        RepositionCards();

        // Get motion config (optional)
        m_cardMotionConfig = GetComponent<CardMotionConfig>();

        // don't need to Update until we setup motion system
        enabled = false;
    }

    protected virtual void Start() {
    }

    /// <summary>
    /// A process Update returning true means it has finished. Complete then runs once, the field is
    /// cleared, and disabling the component stops the per-frame poll.
    /// </summary>
    protected virtual void Update() {
        // update reposition process
        if(m_repositionCardsProcess != null && m_repositionCardsProcess.Update()) {
            // complete
            enabled = false;
            m_repositionCardsProcess.Complete();
            m_repositionCardsProcess = null;
        }
    }

    /// <summary>
    /// Virtual hooks used by ArrangeCard and RepositionCard for targets; by default they forward to
    /// the layout, so subclasses can shift targets without changing the layout.
    /// </summary>
    public virtual Vector3 GetCardPosition(Card a_card, List<Card> a_cards, int a_index) {
        return Layout.GetPosition(a_card, a_cards, a_index);
    }

    public virtual Quaternion GetCardRotation(Card a_card, List<Card> a_cards, int a_index) {
        return Layout.GetRotation(a_card, a_cards, a_index);
    }

    public virtual Vector3 GetCardScale(Card a_card, List<Card> a_cards) {
        return Layout.GetScale(a_card, a_cards);
    }

    /// <summary>
    /// Saved in list order, bottom card first.
    /// </summary>
    public List<Fentera.Data.CardData> Save() {
        List<Fentera.Data.CardData> cardData = new List<Fentera.Data.CardData>();
        for(int i = 0; i < Cards.Count; ++i) {
            cardData.Add(Cards[i].Save());
        }
        return cardData;
    }

    /// <summary>
    /// Ids with no template in CardManager are skipped, so the result can be shorter than
    /// a_cardData.
    /// </summary>
    public List<Card> Load(List<Fentera.Data.CardData> a_cardData) {
        List<Card> cards = new List<Card>();

        foreach(Fentera.Data.CardData data in a_cardData) {
            Card template = CardManager.Instance.GetCardById(data.Id);
            if(template != null) {
                Card card = Card.Create(template, this, true, data);
                cards.Add(card);
            }
        }

        return cards;
    }

    protected virtual void OnAcquireCard(Card a_card, int a_index) {
    }

    protected virtual void OnTransitionCardIn(Card a_card, int a_index, float a_duration) {
    }

    /// <summary>
    /// The index is clamped to Count only from above: with 3 cards, index 10 inserts at 3, the top.
    /// A negative index makes List.Insert throw. SelectableGroup still gets the unclamped index.
    /// </summary>
    public void AcquireCard(Card a_card, int a_index) {
        m_cards.Insert(Mathf.Min(a_index, m_cards.Count), a_card);
        m_cardAddedOrder.Add(a_card);

        a_card.Selectable.IsSelectable = m_cardsSelectable;
        a_card.Selectable.SelectableInMotion = m_cardsSelectableInMotion;
        a_card.Selectable.ClickableInMotion = m_cardsClickableInMotion;
        a_card.HoverEffect = m_cardHoverEffect;
        a_card.SelectEffect = m_cardSelectEffect;
        a_card.CancelEffect = m_cardCancelEffect;
        if(Selectable != null && m_cardsSelectable) {
            a_card.Selectable.sendToSelectable = m_sendToSelectable ? Selectable : null;
            a_card.Selectable.selectableProxy = m_proxySelectable ? Selectable : null;
        }

        if(SelectableGroup != null) {
            SelectableGroup.Add(a_card.Selectable, a_index);
        }

        // ReleaseCard removes these handlers, so every acquire needs a matching release or the
        // handlers stack up.
        a_card.OnHovered += OnCardHovered;
        a_card.Selectable.OnChangeSelection += OnCardChangedSelection;

        a_card.OnAcquiredBy(this);
        OnAcquireCard(a_card, a_index);

        if(CardAcquiredEvent != null) {
            CardAcquiredEvent(a_card);
        }
    }

    /// <summary>
    /// The usual entry path: bookkeeping first, then arrangement with neighbour repositioning
    /// allowed.
    /// </summary>
    public void AddCard(Card.DealData a_dealData) {
        // goes through our known pipeline for arriving at a container
        AcquireCard(a_dealData.Card, a_dealData.Index);

        CardContainer.TransitionInData data = new CardContainer.TransitionInData {
            Card = a_dealData.Card,
            Index = a_dealData.Index,
            Duration = a_dealData.Duration,
            FlightPath = a_dealData.FlightPath,
            AllowReposition = true,
            Callback = a_dealData.Callback,
            Arrange = a_dealData.Arrange
        };

        TransitionCardIn(data);
    }

    /// <summary>
    /// Arrange false parents the card in place without motion, and AllowReposition lets neighbours
    /// move. A null ContainerArriveEffect uses the default arrive effect.
    /// </summary>
    public class TransitionInData {
        public Card Card;
        public int Index = -1;
        public float Duration = 0;
        public FlightPath FlightPath = null;
        public bool AllowReposition = false;
        public bool Arrange = true;
        public ITransition Transition;
        public Action<Card, CardContainer> Callback = null;
        public string ContainerArriveEffect;
    }

    /// <summary>
    /// Expects the card to be in m_cards already, normally through AcquireCard. Without that, index
    /// lookup gives -1 and the added-order cleanup finds nothing.
    /// </summary>
    public void TransitionCardIn(TransitionInData a_data) {
        // fix up index, if needed
        if(a_data.Index < 0) {
            a_data.Index = Cards.IndexOfRef(a_data.Card);
        }

        OnTransitionCardIn(a_data.Card, a_data.Index, a_data.Duration);

        // The layout hears about the new card before any target is computed, so the positions
        // below already include it.
        Layout.OnCardAdded(a_data.Card, a_data.Index, m_cards);

        // Wraps the two-argument callback in the three-argument form ArrangeData expects and drops
        // the motion target.
        Action<Card, CardContainer, MotionTarget> cb = null;
        if(a_data.Callback != null) {
            cb = (c, cc, t) => {
                a_data.Callback(c, cc);
            };
        }

        ArrangeData newCardArrangeData = new ArrangeData() {
            Card = a_data.Card,
            Cards = Cards,
            Parent = transform,
            Container = this,
            Duration = a_data.Duration,
            FlightPath = a_data.FlightPath,
            Index = a_data.Index,
            Callback = cb,
            ContainerArriveEffect = a_data.ContainerArriveEffect
        };

        if(a_data.Arrange) {
            ArrangeCard(newCardArrangeData);

            if(a_data.AllowReposition) {
                // reposition after new card added so that this can trigger in response to TransitionIn
                if(m_repositionOnAdd != RepositionOnAddType.None) {
                    // For example, with 5 cards and the new one at index 2, Subsequent repositions
                    // indices 3 and 4 and Previous repositions 0 and 1, all with the incoming
                    // card's duration.
                    for(int i = 0; i < m_cards.Count; ++i) {
                        bool reposition = false;
                        if(RepositionOnAddType.Subsequent == m_repositionOnAdd && i > a_data.Index) {
                            reposition = true;
                        } else if(RepositionOnAddType.Previous == m_repositionOnAdd && i < a_data.Index) {
                            reposition = true;
                        }

                        if(reposition) {
                            Card card = m_cards[i];
                            var repoData = new RepositionData {
                                Card = card,
                                Index = i,
                                Duration = a_data.Duration
                            };
                            RepositionCard(repoData);
                        }
                    }
                }

                // Runs only when the new card is the top and another card sits under it; that
                // card, at Count-2, moves with the RepositionData default duration of 0.5 rather
                // than a_data.Duration.
                if(m_repositionTopCardOnAdd && a_data.Index == m_cards.Count - 1 && m_cards.Count > 1) {
                    int i = m_cards.Count - 2;
                    Card topCard = m_cards[i];
                    var repoData = new RepositionData {
                        Card = topCard,
                        Index = i
                    };
                    RepositionCard(repoData);
                }
            }
        } else {
            // Without arranging, the card is parented keeping its world pose and completion runs
            // at once, so OnCardArrived and the callback still happen.
            a_data.Card.transform.SetParent(transform, true);
            OnArrangeCardComplete(null, newCardArrangeData);
        }

        if(a_data.Card.CardTemplate != null) {
            if(a_data.Card.CardTemplate.Panel != null && m_panelDepthOffset > 0) {
                a_data.Card.CardTemplate.Panel.depth += m_panelDepthOffset;
                a_data.Card.CardTemplate.Panel.SetDirty();
            }

            // The Idle animation plays on every transition in, whatever m_idleAnim holds.
            a_data.Card.CardTemplate.TriggerIdleAnim(CardTemplate.IdleAnim.Idle);
        }

        if(m_darkenOn == DarkenOn.Added) {
            UpdateCardDarken(a_data.Card);
        }

        // The card has now transitioned in, so it no longer counts as waiting for LastAddedCard.
        m_cardAddedOrder.RemoveRef(a_data.Card);

        if(CardTransitionInEvent != null) {
            CardTransitionInEvent(a_data.Card);
        }
    }

    protected virtual void OnCardReleased(Card a_card) {
    }

    protected virtual void OnCardRemoved(Card a_card) {
        if(CardRemovedEvent != null) {
            CardRemovedEvent(a_card);
        }
    }

    /// <summary>
    /// IndexOfRef is -1 for a card not in the container, and RemoveAt(-1) throws, so the card must
    /// belong here. Returns the old index, which TransitionCardOut uses to know which cards shifted
    /// down.
    /// </summary>
    public int ReleaseCard(Card a_card) {
        int index = m_cards.IndexOfRef(a_card);
        m_cards.RemoveAt(index);
        m_lastRemovedIndex = index;

        // Unity's bool conversion is false for a missing or destroyed selectable. Only links that
        // point at this container are cleared, so a card rewired elsewhere keeps its own links.
        if(Selectable) {
            if(m_sendToSelectable && a_card.Selectable.sendToSelectable == Selectable) {
                a_card.Selectable.sendToSelectable = null;
            }
            if(a_card.Selectable.selectableProxy == Selectable) {
                a_card.Selectable.selectableProxy = null;
            }
        }

        if(SelectableGroup != null) {
            SelectableGroup.Remove(a_card.Selectable);
        }

        // Records this container and the old index in the card's history before the card is told
        // it was released.
        a_card.AddToContainerHistory(this, index);

        a_card.OnReleasedBy(this);

        a_card.HoverEffect = null;
        a_card.CancelEffect = null;

        a_card.OnHovered -= OnCardHovered;
        a_card.Selectable.OnChangeSelection -= OnCardChangedSelection;

        OnCardReleased(a_card);
        if(CardReleasedEvent != null) {
            CardReleasedEvent(a_card);
        }

        return index;
    }

    /// <summary>
    /// No TargetContainer is set, so TransitionCardOut always shows the card.
    /// </summary>
    public void RemoveCard(Card a_card, float a_duration = 0) {
        int index = ReleaseCard(a_card);

        CardContainer.TransitionOutData transitionOutData = new CardContainer.TransitionOutData {
            Card = a_card,
            Index = index,
            Duration = a_duration
        };

        TransitionCardOut(transitionOutData);
    }

    public class TransitionOutData {
        public Card Card;
        public CardContainer TargetContainer;
        public int Index;
        public float Duration = 0;
        public bool Arrange = true;
        public string ContainerLeaveEffect;
    }

    /// <summary>
    /// Expects ReleaseCard to have removed the card already; Index is its old slot and m_cards
    /// holds only the remaining cards.
    /// </summary>
    public void TransitionCardOut(TransitionOutData a_data) {
        if(a_data.TargetContainer != null) {
            // The card stays hidden only when both this container and the target hide their cards.
            if(!HideCards || !a_data.TargetContainer.HideCards) {
                a_data.Card.Show();
            }
        } else {
            a_data.Card.Show();
        }

        // The leave effect plays only for timed moves.
        if(a_data.Duration > 0) {
            string containerLeaveEffect = a_data.ContainerLeaveEffect;

            if(containerLeaveEffect == null) {
                containerLeaveEffect = m_leaveEffect;
            }

            if(!string.IsNullOrEmpty(containerLeaveEffect)) {
                // Time since the last leave effect picks the suffix. An empty suffix plays nothing
                // and leaves the timestamp unchanged.
                float deltaTime = Time.time - m_lastTransitionOutTime;
                string effectType = CardManager.Instance.ContainerEffectConfig.GetEffectType(deltaTime);
                if(!string.IsNullOrEmpty(effectType)) {
                    TriggerEffect(containerLeaveEffect + effectType);
                    m_lastTransitionOutTime = Time.time;
                }
            }
        }

        Layout.OnCardRemoved(a_data.Card, a_data.Index, m_cards);

        if(a_data.Arrange) {
            // remaining cards
            if(m_repositionCardsOnRemove) {
                // The cards from the old index upward have each shifted down one slot. For
                // example, removing index 1 of 5 leaves 4 cards, and indices 1 to 3 move.
                for(int i = a_data.Index; i < m_cards.Count; ++i) {
                    Card card = m_cards[i];
                    var repoData = new RepositionData {
                        Card = card,
                        Index = i,
                        Duration = a_data.Duration
                    };
                    RepositionCard(repoData);
                }
            }
            // The old index equals the new Count only when the removed card was the top; the new
            // top at Count-1 is then repositioned.
            if(m_repositionTopCardOnAdd && a_data.Index == m_cards.Count && m_cards.Count > 0) {
                int i = m_cards.Count - 1;
                Card topCard = m_cards[i];
                var repoData = new RepositionData {
                    Card = topCard,
                    Index = i,
                    Duration = a_data.Duration
                };
                RepositionCard(repoData);
            }
        }

        if(a_data.Card.CardTemplate != null && a_data.Card.CardTemplate.Panel != null && m_panelDepthOffset > 0) {
            a_data.Card.CardTemplate.Panel.depth -= m_panelDepthOffset;
            a_data.Card.CardTemplate.Panel.SetDirty();
        }

        // Refill deals cards back into this container, so those cards pass through AcquireCard
        // again during this call.
        if(AutoRefill && m_cards.Count == 0) {
            Refill();
        }

        m_cardArrivedOrder.RemoveRef(a_data.Card);

        a_data.Card.gameObject.SetActive(true);

        OnCardRemoved(a_data.Card);
    }

    /// <summary>
    /// Reparents the card keeping its world pose, looks up a missing index in m_cards, and computes
    /// the target from m_cards. A card the layout marks visible is shown before it moves, but a
    /// card marked hidden is hidden only on completion, so it stays visible for the whole move.
    /// </summary>
    public MotionTarget RepositionCard(RepositionData a_data) {
        Transform cardTransform = a_data.Card.transform;

        Transform actualParent = cardTransform.parent;

        Transform expectedParent = transform;

        if(actualParent != expectedParent) {
            cardTransform.parent = expectedParent;
        }

        // fix up index, if needed
        if(a_data.Index < 0) {
            a_data.Index = m_cards.IndexOfRef(a_data.Card);
        }

        var motionController = a_data.Card.MotionController;

        Vector3 targetPos = GetCardPosition(a_data.Card, m_cards, a_data.Index);
        Quaternion targetRot = GetCardRotation(a_data.Card, m_cards, a_data.Index);
        Vector3 targetScale = GetCardScale(a_data.Card, m_cards);

        bool cardVisible = Layout.GetVisibility(this, a_data.Card, Cards, a_data.Index);

        if(cardVisible) {
            a_data.Card.Show();
        }

        // StartEffect plays only when there is motion. An in-place card completes at once with a
        // null target, which also skips EndEffect.
        if(RequiresMotion(a_data.Card, expectedParent, targetPos, targetRot, targetScale)) {
            float duration = a_data.Duration;
            if(!string.IsNullOrEmpty(a_data.StartEffect)) {
                TriggerEffect(a_data.StartEffect);
            }

            var target = new MotionTarget {
                Transform = cardTransform,
                Parent = expectedParent,
                ToPosition = targetPos,
                ToRotation = targetRot,
                ToScale = targetScale,
                Duration = duration,
                Delay = a_data.Delay,
                FlightPath = a_data.FlightPath,
                Transition = a_data.Transition,
                Callback = (mc, mt) => {
                    OnRepositionCardComplete(a_data, mt);
                }
            };

            SetMotionTarget(target, motionController);

            return target;
        }

        OnRepositionCardComplete(a_data, null);
        return null;
    }

    /// <summary>
    /// Applies the final visibility, plays EndEffect only after a real move, and passes the motion
    /// controller and target, possibly null, to the caller's callback.
    /// </summary>
    private void OnRepositionCardComplete(RepositionData a_data, MotionTarget a_motionTarget) {
        bool cardVisible = Layout.GetVisibility(this, a_data.Card, Cards, a_data.Index);

        if(cardVisible) {
            a_data.Card.Show();
        } else {
            a_data.Card.Hide();
        }

        if(a_motionTarget != null && !string.IsNullOrEmpty(a_data.EndEffect)) {
            TriggerEffect(a_data.EndEffect);
        }

        if(a_data.Callback != null) {
            a_data.Callback(a_data.Card.MotionController, a_motionTarget);
        }
    }

    /// <summary>
    /// A card already moving is retargeted rather than given a fresh target.
    /// </summary>
    protected virtual void SetMotionTarget(MotionTarget a_target, MotionController a_motionController) {
        if(a_motionController.HasTarget) {
            a_motionController.Retarget(a_target);
        } else {
            a_motionController.SetTarget(a_target);
        }
    }

    /// <summary>
    /// True while any card in the container still has a motion target.
    /// </summary>
    public bool IsTransitioning() {
        for(int i = 0; i < m_cards.Count; ++i) {
            Card card = m_cards[i];
            if(card.MotionController.HasTarget) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Coroutine that waits one frame whenever any card is still moving and ends after a pass with
    /// none. An empty container ends at once.
    /// </summary>
    public IEnumerator WaitForCardTransitions() {
        while(true) {
            bool isMoving = false;
            for(int i = 0; i < m_cards.Count; ++i) {
                Card card = m_cards[i];
                if(card.MotionController.HasTarget) {
                    yield return null;
                    isMoving = true;
                    break;
                }
            }

            if(!isMoving) {
                break;
            }
        }
    }

    /// <summary>
    /// Runs for every arranged card, moved or already in place. It records arrival order, plays the
    /// arrive effect for timed moves only, applies visibility and the idle animation, then fires
    /// CardArrivedEvent before the per-call callback.
    /// </summary>
    protected virtual void OnCardArrived(MotionTarget a_motionTarget, ArrangeData a_arrangeData) {
        Card card = a_arrangeData.Card;

        m_cardArrivedOrder.Add(card);

        if(a_arrangeData.Duration > 0) {
            string containerArriveEffect = a_arrangeData.ContainerArriveEffect;

            if(containerArriveEffect == null) {
                containerArriveEffect = m_arriveEffect;
            }

            // As with leaving, time since the last arrive effect picks the suffix, and an empty
            // suffix plays nothing and leaves the timestamp unchanged.
            if(!string.IsNullOrEmpty(containerArriveEffect)) {
                float deltaTime = Time.time - m_lastTransitionInTime;
                string effectType = CardManager.Instance.ContainerEffectConfig.GetEffectType(deltaTime);
                if(!string.IsNullOrEmpty(effectType)) {
                    TriggerEffect(containerArriveEffect + effectType);
                    m_lastTransitionInTime = Time.time;
                }
            }
        }

        bool cardVisible = Layout.GetVisibility(this, card, Cards, a_arrangeData.Index);
        if(cardVisible) {
            card.Show();
        } else {
            card.Hide();
        }

        Layout.OnCardArrived(card, m_cards);

        if(card.CardTemplate != null) {
            if(m_idleAnim != CardTemplate.IdleAnim.None) {
                card.CardTemplate.TriggerIdleAnim(m_idleAnim);
            }
        }

        if(m_darkenOn == DarkenOn.Arrived) {
            UpdateCardDarken(card);
        }

        if(CardArrivedEvent != null) {
            CardArrivedEvent(card);
        }

        if(a_arrangeData.Callback != null) {
            a_arrangeData.Callback(card, this, a_motionTarget);
        }
    }

    public void RepositionCards(float a_duration) {
        RepositionCards(a_duration, 0);
    }

    public void RepositionCards(float a_duration, float a_delay) {
        RepositionCards(a_duration, a_delay, null, null, null);
    }

    /// <summary>
    /// The parameterless form moves every card over 0.5 seconds with no delay.
    /// </summary>
    public void RepositionCards(System.Action a_callback = null) {
        RepositionCards(0.5f, 0f, null, null, a_callback);
    }

    public void RepositionCards(float a_duration, float a_delay, string a_startCardEffect, string a_endCardEffect, System.Action a_callback) {
        RepositionCards(m_cards, a_duration, a_delay, a_startCardEffect, a_endCardEffect, a_callback);
    }

    public void RepositionCards(List<Card> a_cards, float a_duration, float a_delay, string a_startCardEffect, string a_endCardEffect, System.Action a_callback) {
        RepositionCards(a_cards, a_duration, a_delay, null, a_startCardEffect, a_endCardEffect, a_callback);
    }

    /// <summary>
    /// Each card is placed at its index in a_cards, while the layout is given m_cards as the list.
    /// Only cards that actually move add their target to the process. Update is then enabled so the
    /// process is polled until it completes.
    /// </summary>
    public void RepositionCards(List<Card> a_cards, float a_duration, float a_delay, FlightPath a_flightPath, string a_startCardEffect, string a_endCardEffect, System.Action a_callback) {
        // create reposition process
        var processData = new RepositionCardsProcess.Data {
            Container = this,
            Delay = a_delay,
            Callback = a_callback
        };

        m_repositionCardsProcess = new RepositionCardsProcess(processData);

        for(int i = 0; i < a_cards.Count; ++i) {
            Card card = a_cards[i];
            var repoData = new RepositionData {
                Card = card,
                Index = i,
                Duration = a_duration,
                Delay = a_delay,
                FlightPath = a_flightPath,
                StartEffect = a_startCardEffect,
                EndEffect = a_endCardEffect
            };

            MotionTarget target = RepositionCard(repoData);

            if(target != null) {
                m_repositionCardsProcess.Targets.Add(target);
            }
        }

        // enable Update loop during reposition cards process
        enabled = true;
    }

    /// <summary>
    /// Acts only when this container is the card's discard deck. An equipped modifier or equipment
    /// card is logged as an exception, not thrown, and processing goes on.
    /// </summary>
    public void ValidateEquippedCard(Card a_card) {
        // only complain about the equipped card if it ends up back in the discard container
        if(DeckManager.Instance != null && DeckManager.Instance.GetDiscardDeck(a_card) == this) {
            if(a_card is ModifierCard) {
                ModifierCard modCard = a_card as ModifierCard;
                if(modCard.IsEquipped) {
                    Debug.LogException(new Exception("Modifier Card " + modCard.name + " has been discarded while equipped: " + 
                        (Encounter.Instance != null ? Encounter.Instance.name : "No Encounter"))); 
                }
            }
            if(a_card is EquipmentCard) {
                EquipmentCard equipCard = a_card as EquipmentCard;
                if(equipCard.IsEquipped) {
                    Debug.LogException(new Exception("Equipment Card " + equipCard.name + " has been discarded while equipped: " + 
                        (Encounter.Instance != null ? Encounter.Instance.name : "No Encounter"))); 
                }
            }

        }
    }

    public void Shuffle() {
        m_cards.Shuffle();
    }

    /// <summary>
    /// With a transition, auto-hide is turned off and the cards are disabled only after the
    /// transition stops running; without one, they are disabled at once. ContainerHidden is true
    /// from the start either way.
    /// </summary>
    public void Hide() {
        m_containerHidden = true;
        if(m_transition != null) {
            m_transition.SetAutoHide(false);
            StartCoroutine(WaitAndDisableCards());
        } else {
            DisableCards(true);
        }
    }

    /// <summary>
    /// Cards are re-enabled at once, without waiting for the transition.
    /// </summary>
    public void Show() {
        if(m_transition != null) {
            m_transition.SetAutoShow();
        }
        m_containerHidden = false;
        DisableCards(false);
    }

    /// <summary>
    /// tf true hides every card and the layout object. tf false reactivates the layout and shows
    /// only cards it marks visible, replaying m_idleAnim on them, even when it is None. Cards
    /// marked invisible keep their current state.
    /// </summary>
    private void DisableCards(bool tf) {
        if(OnDisableCardsEvent != null) {
            OnDisableCardsEvent.Invoke(tf);
        }

        Layout.gameObject.SetActive(!tf);

        for(int i = 0; i < m_cards.Count; ++i) {
            Card card = m_cards[i];
            if(tf) {
                card.Hide();
            } else if(Layout.GetVisibility(this, card, Cards, i)) {
                card.Show();

                if(card.CardTemplate != null) {
                    card.CardTemplate.TriggerIdleAnim(m_idleAnim);
                }
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the transition stops, then hides.
    /// </summary>
    private IEnumerator WaitAndDisableCards() {
        if(m_transition != null) {
            while(m_transition.IsTransitioning) {
                yield return null;
            }
        }

        DisableCards(true);
    }

    /// <summary>
    /// Does nothing unless both cards are found. List slots and world position and rotation are
    /// swapped, but scale is not, so the cards keep their own scales.
    /// </summary>
    public void SwapCardIndicesAndPositions(Card a_first, Card a_second) {
        int firstIndex = m_cards.IndexOf(a_first);
        int secondIndex = m_cards.IndexOf(a_second);

        if(firstIndex >= 0 && secondIndex >= 0) {
            Card firstCard = m_cards[firstIndex];
            m_cards[firstIndex] = m_cards[secondIndex];
            m_cards[secondIndex] = firstCard;

            Vector3 firstPosition = m_cards[firstIndex].transform.position;
            m_cards[firstIndex].transform.position = m_cards[secondIndex].transform.position;
            m_cards[secondIndex].transform.position = firstPosition;

            Quaternion firstRotation = m_cards[firstIndex].transform.rotation;
            m_cards[firstIndex].transform.rotation = m_cards[secondIndex].transform.rotation;
            m_cards[secondIndex].transform.rotation = firstRotation;
        }
    }

    /// <summary>
    /// Cards are destroyed without ReleaseCard, so no release or removal events fire. Destroy takes
    /// effect at the end of the frame, while the lists empty right away.
    /// </summary>
    public void Clear() {
        foreach(Card card in m_cards) {
            GameObject.Destroy(card.gameObject);
        }

        m_cards.Clear();
        m_cardAddedOrder.Clear();
        m_cardArrivedOrder.Clear();

        Layout.OnContainerCleared();
    }

    /// <summary>
    /// Subscribers hear first, then the layout, then an optional full reposition so hover offsets
    /// from the layout are applied.
    /// </summary>
    private void OnCardHovered(Card a_card, bool a_hovered) {
        if(OnCardHoveredEvent != null) {
            OnCardHoveredEvent(this, a_card, a_hovered);
        }

        Layout.OnCardHovered(a_card, m_cards, a_hovered);

        if(m_repositionOnCardHover) {
            RepositionCards();
        }
    }

    private void OnCardChangedSelection(UISelectable a_from, UISelectable a_to) {
        if(OnCardChangedSelectionEvent != null) {
            OnCardChangedSelectionEvent(this, a_from, a_to);
        }
    }

    /// <summary>
    /// Cards is copied so the discard can remove cards from m_cards while the batch still holds all
    /// of them. The parameterless callback is adapted to the batch callback's form.
    /// </summary>
    public CardBatchDeal DiscardAll(System.Action a_callback = null) {
        Action<CardBatchDeal.Data> callback = null;
        if(a_callback != null) {
            callback = (d) => {
                a_callback();
            };
        }

        CardBatchDeal.Data data = new CardBatchDeal.Data {
            Cards = new List<Card>(Cards),
            QueueCallback = callback
        };

        return Card.Discard(data);
    }

    [ContextMenu("Sort")]
    public void Sort() {
        // sort by difficulty. Some variation will be introduced
        if(m_displacementCurve != null) {
            m_cards = SortByDifficulty(m_cards);
        }

        // sort by container positioning method.
        m_cards = CardSortMethodEvenlyDistribute.Sort(m_cards);

        // reverse so we can just pop the cards off the front
        m_cards.Reverse();
    }

    /// <summary>
    /// The card is removed first and the index clamped to the shortened list. With 4 cards, moving
    /// the bottom one to 10 clamps to 3 and appends it as the top. Unknown cards are ignored.
    /// </summary>
    public void MoveCardIndex(Card a_card, int a_index) {
        int currentIndex = m_cards.IndexOfRef(a_card);

        if(currentIndex != -1) {
            m_cards.RemoveAt(currentIndex);
            var targetIndex = Mathf.Clamp(a_index, 0, m_cards.Count);
            m_cards.Insert(targetIndex, a_card);
        }
    }

    public void MoveCardToBottom(Card card) {
        MoveCardIndex(card, 0);
    }

    /// <summary>
    /// Count-1 is taken before removal, and after removal it equals the new Count, so the card is
    /// appended as the top.
    /// </summary>
    public void MoveCardToTop(Card card) {
        MoveCardIndex(card, Cards.Count - 1);
    }

    /// <summary>
    /// The loop ends only once each step has taken a card out of the refill container. On-demand
    /// cards are removed and destroyed instead of dealt. The new contents are then sorted and
    /// repositioned with the default timing.
    /// </summary>
    public void Refill() {
        if(m_refillContainer != null && m_refillContainer.Cards.Count > 0) {
            Debug.Log("Refilling " + gameObject.name);
            while(m_refillContainer.Cards.Count > 0) {
                Card card = m_refillContainer.TopCard;
                if(card.CardData.InstantiatedOnDemand) {
                    m_refillContainer.RemoveCard(card);
                    GameObject.Destroy(card.gameObject);
                } else {
                    Card.Deal(m_refillContainer, this);
                }
            }

            Sort();
            RepositionCards();
        }
    }

    public delegate bool CardConditionHandler(Card a_card);
    /// <summary>
    /// A card is darkened when any handler returns true; with no handlers it is undarkened.
    /// </summary>
    public List<CardConditionHandler> DarkenConditions = new List<CardConditionHandler>();

    public enum DarkenOn {
        Arrived,
        Added
    }

    /// <summary>
    /// Invokes all the darken condition handlers.
    /// </summary>
    public void UpdateCardDarken(Card a_card) {
        a_card.Darken(CheckDarken(a_card));
    }

    /// <summary>
    /// Stops at the first handler that returns true, so later handlers are not called.
    /// </summary>
    protected virtual bool CheckDarken (Card a_card)
    {
        for (int i = 0; i < DarkenConditions.Count; i++) {
            CardConditionHandler conditionHandler = DarkenConditions[i];
            if (conditionHandler (a_card))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing without a name, a model or an effect set.
    /// </summary>
    public void TriggerEffect(string a_effect) {
        if(!string.IsNullOrEmpty(a_effect) && m_model != null && m_effectSet != null) {
            m_effectSet.Trigger(a_effect, m_model);
        }
    }

    public enum RepositionOnAddType {
        Subsequent,
        All,
        Previous,
        None
    }

    public delegate void OnDisableCardsHandler(bool a_tf);
    public OnDisableCardsHandler OnDisableCardsEvent;

    public class RepositionData {
        public Card Card;
        public int Index = -1;
        public float Duration = 0.5f;
        public float Delay = 0f;
        public FlightPath FlightPath = null;
        public ITransition Transition = null;
        public string StartEffect;
        public string EndEffect;
        public MotionTarget.TargetDelegate Callback = null;
    }

    /// <summary>
    /// Walks difficulty levels from lowest to highest over a shuffled copy. At each level it keeps
    /// taking the first remaining card within plus or minus the current range of that level, and
    /// the range is recomputed after each pick from how far through the output it is. For example,
    /// with 10 cards and a curve value of 0.1, the range is 1, so at level 2 cards of difficulty 1
    /// to 3 are taken in shuffled order. An empty list returns an empty list.
    /// </summary>
    public List<Card> SortByDifficulty(List<Card> a_cards) {
        int minVal = int.MaxValue;
        int maxVal = int.MinValue;
        foreach(var card in a_cards) {
            minVal = Mathf.Min(minVal, card.Difficulty);
            maxVal = Mathf.Max(maxVal, card.Difficulty);
        }

        var sortedCards = new List<Card>(a_cards);
        sortedCards.Shuffle();

        var outputCards = new List<Card>();
        for(int i = minVal; i <= maxVal; ++i) {
            int displacementRange = GetDisplacementRange(a_cards, outputCards.Count);
            var firstCard = sortedCards.FirstOrDefault(c => c.Difficulty >= i - displacementRange && c.Difficulty <= i + displacementRange);
            while(firstCard != null) {
                outputCards.Add(firstCard);
                sortedCards.Remove(firstCard);
                displacementRange = GetDisplacementRange(a_cards, outputCards.Count);
                firstCard = sortedCards.FirstOrDefault(c => c.Difficulty >= i - displacementRange && c.Difficulty <= i + displacementRange);
            }
        }

        return outputCards;
    }

    /// <summary>
    /// Needs m_displacementCurve to be set. The output fraction is fed to the curve and scaled by
    /// the card count: with 20 cards, 5 output and a curve value of 0.2 at 0.25, the range is
    /// floor(20*0.2) = 4.
    /// </summary>
    private int GetDisplacementRange(List<Card> a_cards, int a_cardCount) {
        float displacementValue = m_displacementCurve.Evaluate(Mathf.InverseLerp(0, a_cards.Count, a_cardCount));
        return Mathf.FloorToInt(a_cards.Count * displacementValue);
    }

    public List<ConditionHandler> HideSelectionConditions {
        get { return m_hideSelectionConditions; }
    }
    private List<ConditionHandler> m_hideSelectionConditions = new List<ConditionHandler>();
    /// <summary>
    /// True only when m_hideSelection is set and every condition returns true. With no conditions,
    /// the flag alone decides.
    /// </summary>
    public bool HideSelection {
        get {
            if(!m_hideSelection) {
                return false;
            }
            for(int i = 0; i < HideSelectionConditions.Count; ++i) {
                ConditionHandler conditionHandler = HideSelectionConditions[i];
                if(conditionHandler() == false) {
                    return false;
                }
            }
            return true;
        }
    }
    public delegate bool ConditionHandler();

    /// <summary>
    /// Lazily yields the zoom, choice and wheel-spin containers, then every inventory container,
    /// reading each singleton only as enumeration reaches it.
    /// </summary>
    public static IEnumerable<CardContainer> InvalidBackContainers {
        get {
            yield return UI3D.Instance.CardZoom.Container;
            yield return UI3D.Instance.CardChoice.Container;
            yield return DeckManager.Instance.WheelSpinContainer;

            foreach(var container in UIInventory.Instance.Containers) {
                yield return container;
            }
        }
    }
}
