/*
 * Models one cell of the map grid: a stack of encounter cards plus the spices placed on it, and
 * whether the player may step onto it. Rounded grid positions drive the adjacency, row, column and
 * area tests, while walls and blocking spices restrict movement. A hide counter makes hiding
 * nestable. While the counter is above zero, card placement is redirected to the map deck's
 * layout, and cards and spices are tracked in hidden lists so UpdateVisibility moves only those
 * whose state differs. Spices are applied one at a time from a queue, with each completion
 * starting the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using UnityEngine;
public class MapLayoutSlot : CardContainer
{
    /// <summary>
    /// Receives true when the slot first becomes hidden and false when it is shown.
    /// </summary>
    public delegate void OnSlotVisibilityChangeHandler(bool a_tf);

    /// <summary>
    /// Flag values, so a slot can allow several categories at once; zero means none, which
    /// UpdateSlot treats as a disabled slot.
    /// </summary>
    [Flags]
    public enum Category
    {
        Default = 0x1,
        Transition = 0x2,
        Unmarked = 0x4,
    }

    [NonSerialized]
    public int scratchDistance;

    [SerializeField]
    private CardTemplate m_cardTemplatePrefab;

    /// <summary>
    /// Kept out of the inspector and written through GridPosition, which also copies the value onto
    /// the path node.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Vector2 m_gridPosition;

    [SerializeField]
    private SimplePathNode m_simplePathNode;

    [SerializeField]
    private float m_spiceYOffset;

    [SerializeField]
    private FlightPath m_hiddenFlightPath;

    /// <summary>
    /// Set only by LoadMapSlotData. Until then it is zero, so the UpdateSlot call in Awake disables
    /// the selectable.
    /// </summary>
    private Category m_allowedCategories;

    private List<Spice> m_spices = new List<Spice>();

    private MapSlotData m_prefillData;

    /// <summary>
    /// Pending spices for the current application chain. The queue is an instance field, so a
    /// second ApplySpices call made before the first drains adds to the same queue.
    /// </summary>
    private Queue<Spice> m_applySpicesQueue = new Queue<Spice>();

    /// <summary>
    /// Number of SetHide calls not yet matched by SetShow; the slot is hidden while this is above
    /// zero. For example, two hides and then one show leave it at 1, still hidden.
    /// </summary>
    private int m_hideCounter;

    /// <summary>
    /// Cards already placed in the hidden layout. UpdateVisibility compares Cards against this list
    /// so it moves only cards whose hidden state differs.
    /// </summary>
    private List<Card> m_hiddenCards = new List<Card>();

    /// <summary>
    /// Stored as spice instance ids rather than spice objects, so the list can be saved and
    /// restored with the slot data.
    /// </summary>
    private List<string> m_hiddenSpices = new List<string>();

    public OnSlotVisibilityChangeHandler OnSlotVisibilityChangeEvent;

    public Category AllowedCategories
    {
        get
        {
            return m_allowedCategories;
        }
    }

    public SimplePathNode SimplePathNode
    {
        get
        {
            return m_simplePathNode;
        }
    }

    public List<Spice> Spices
    {
        get
        {
            return m_spices;
        }
    }

    public MapSlotData PrefillData
    {
        get
        {
            return m_prefillData;
        }
        set
        {
            m_prefillData = value;
        }
    }

    public bool Hidden
    {
        get
        {
            return m_hideCounter > 0;
        }
    }

    /// <summary>
    /// While hidden, cards are laid out as if they sat in the map deck.
    /// </summary>
    public CardContainerLayout HiddenLayout
    {
        get
        {
            return DeckManager.Instance.MapDeck.Layout;
        }
    }

    public Vector2 GridPosition
    {
        get
        {
            return m_gridPosition;
        }
        set
        {
            m_gridPosition = value;
            if (m_simplePathNode != null)
            {
                m_simplePathNode.GridPosition = value;
            }
        }
    }

    public Vector2 Size
    {
        get
        {
            // Footprint taken from the card template's box collider, using its x and z extents; a
            // 2 x 0.1 x 3 box gives (2, 3).
            BoxCollider box = m_cardTemplatePrefab.GetComponent<Collider>() as BoxCollider;
            Vector3 size = box.size;
            return new Vector2(size.x, box.size.z);
        }
    }

    public bool IsComplete
    {
        get
        {
            if (TopCard == null)
            {
                return false;
            }
            return (TopCard as EncounterCard).Complete;
        }
    }

    public bool CanMoveTo
    {
        // The order matters: hidden or empty slots are refused even in free roam. Otherwise the
        // slot must be orthogonally adjacent to the last selected slot, with no impassable wall
        // between them.
        get
        {
            if (Hidden)
            {
                return false;
            }
            if (Cards.Count == 0)
            {
                return false;
            }
            if (DebugMenu_Cheats.FreeRoam)
            {
                return true;
            }
            return IsNextTo(Map.Instance.LastSelectedSlot) && !WallBetween(Map.Instance.LastSelectedSlot);
        }
    }

    public bool SpiceBlocked
    {
        get
        {
            // A single blocking spice is enough to block the slot.
            for (int i = 0; i < Spices.Count; i++)
            {
                if (Spices[i].BlocksPlayer)
                {
                    return true;
                }
            }
            return false;
        }
    }

    protected override void Awake()
    {
        // Hovering the slot is forwarded to its top card. UpdateSlot runs at once so the selection
        // state is set before any card arrives.
        base.Awake();
        Selectable.OnHoverEvent += OnSelectableHovered;
        UpdateSlot();
    }

    public override Vector3 GetCardPosition(Card a_card, List<Card> a_cards, int a_index)
    {
        if (Hidden)
        {
            // The hidden layout's position is computed in that layout's space, converted to world
            // space, and then converted into this slot's Layout space, because callers expect
            // positions local to Layout.
            Vector3 w_worldHiddenPosition = HiddenLayout.transform.TransformPoint(HiddenLayout.GetPosition(a_card, a_cards, a_index));
            return Layout.transform.InverseTransformPoint(w_worldHiddenPosition);
        }
        return base.GetCardPosition(a_card, a_cards, a_index);
    }

    public override Quaternion GetCardRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        if (Hidden)
        {
            // Rotation is converted the same way: the world rotation from the hidden layout, with
            // this layout's rotation then removed.
            Quaternion w_worldHiddenRotation = HiddenLayout.transform.rotation * HiddenLayout.GetRotation(a_card, a_cards, a_index);
            return Quaternion.Inverse(Layout.transform.rotation) * w_worldHiddenRotation;
        }
        return base.GetCardRotation(a_card, a_cards, a_index);
    }

    public override Vector3 GetCardScale(Card a_card, List<Card> a_cards)
    {
        if (Hidden)
        {
            // Scale is taken from the hidden layout without any space conversion.
            return HiddenLayout.GetScale(a_card, a_cards);
        }
        return base.GetCardScale(a_card, a_cards);
    }

    /// <summary>
    /// Cards are saved as EncounterCardData. Hidden cards are stored by their card data instance id
    /// so LoadMapSlotData can look the instances up again.
    /// </summary>
    public MapSlotData SaveMapSlotData()
    {
        MapSlotData w_mapSlotData = new MapSlotData();
        w_mapSlotData.AllowedCategories = (int)AllowedCategories;
        w_mapSlotData.HideCounter = m_hideCounter;
        for (int i = 0; i < Cards.Count; i++)
        {
            w_mapSlotData.CardData.Add(Cards[i].Save() as EncounterCardData);
        }
        for (int j = 0; j < Spices.Count; j++)
        {
            w_mapSlotData.SpiceData.Add(Spices[j].Save());
        }
        w_mapSlotData.HiddenCards.Clear();
        for (int k = 0; k < m_hiddenCards.Count; k++)
        {
            Card w_card = m_hiddenCards[k];
            w_mapSlotData.HiddenCards.Add(w_card.CardData.InstanceId);
        }
        w_mapSlotData.HiddenSpices.Clear();
        for (int l = 0; l < m_hiddenSpices.Count; l++)
        {
            string w_spiceInstanceId = m_hiddenSpices[l];
            w_mapSlotData.HiddenSpices.Add(w_spiceInstanceId);
        }
        return w_mapSlotData;
    }

    /// <summary>
    /// Restores state only, not the cards or spices themselves. Hidden cards whose instance can't
    /// be found are dropped, and the hidden spice ids are copied into a new list, so later changes
    /// here don't alter the slot data.
    /// </summary>
    public void LoadMapSlotData(MapSlotData a_slotData)
    {
        m_allowedCategories = (Category)a_slotData.AllowedCategories;
        m_hideCounter = a_slotData.HideCounter;
        m_hiddenCards.Clear();
        for (int i = 0; i < a_slotData.HiddenCards.Count; i++)
        {
            string w_cardInstanceId = a_slotData.HiddenCards[i];
            Card w_card = Card.GetCardInstanceByInstanceId(w_cardInstanceId);
            if (w_card != null)
            {
                m_hiddenCards.Add(w_card);
            }
        }
        m_hiddenSpices = new List<string>(a_slotData.HiddenSpices);
    }

    /// <summary>
    /// A slot with no allowed categories has its selectable disabled and returns early, so its
    /// spices are not repositioned. Otherwise selectability follows CanMoveTo, and the spices are
    /// moved to sit above the card stack.
    /// </summary>
    public void UpdateSlot()
    {
        if (AllowedCategories == 0)
        {
            Selectable.enabled = false;
            return;
        }
        Selectable.IsSelectable = CanMoveTo;
        RepositionSpices();
    }

    /// <summary>
    /// The collider grows with the stack: its height is 10 plus the layout's vertical card spacing
    /// for each card, and its center is raised by half that height so the bottom stays at zero.
    /// With spacing 0.5 and 4 cards, the height is 12 and the center y is 6.
    /// </summary>
    private void ResizeCollider()
    {
        BoxCollider w_collider = GetComponent<BoxCollider>();
        if (w_collider != null)
        {
            Vector3 w_colliderSize = w_collider.size;
            w_colliderSize.y = 10f + Layout.CardSpacing.y * Cards.Count;
            w_collider.size = w_colliderSize;
            Vector3 w_sizeOffset = w_collider.center;
            w_sizeOffset.y = w_colliderSize.y / 2f;
            w_collider.center = w_sizeOffset;
        }
    }

    /// <summary>
    /// A card that arrives while the slot is hidden is recorded as hidden, since GetCardPosition
    /// already places it in the hidden layout.
    /// </summary>
    protected override void OnAcquireCard(Card a_card, int a_index)
    {
        base.OnAcquireCard(a_card, a_index);
        if (Hidden)
        {
            m_hiddenCards.Add(a_card);
        }
    }

    protected override void OnCardArrived(MotionTarget a_motionTarget, CardContainer.ArrangeData a_arrangeData)
    {
        // Selectability and collider height both depend on the card count, so both are refreshed
        // after every arrival and every removal.
        base.OnCardArrived(a_motionTarget, a_arrangeData);
        UpdateSlot();
        ResizeCollider();
    }

    protected override void OnCardReleased(Card a_card)
    {
        base.OnCardReleased(a_card);
        if (m_hiddenCards.ContainsRef(a_card))
        {
            m_hiddenCards.Remove(a_card);
        }
    }

    protected override void OnCardRemoved(Card a_card)
    {
        base.OnCardRemoved(a_card);
        // The card leaves this slot's selection group and its highlight is popped.
        Selectable.Group.Remove(a_card.Selectable);
        a_card.PopHighlight(false);
        UpdateSlot();
        ResizeCollider();
    }

    private void OnSelectableHovered(UISelectable a_selectable, bool a_hover)
    {
        if (TopCard != null)
        {
            TopCard.Selectable.Hover(a_hover);
        }
    }

    /// <summary>
    /// Adjacency means a Manhattan distance of exactly 1 on rounded coordinates, so diagonal slots
    /// and the slot itself are excluded. (2,3) and (2,4) are neighbours; (2,3) and (3,4) are not.
    /// </summary>
    public bool IsNextTo(MapLayoutSlot a_slot)
    {
        int x = Mathf.RoundToInt(GridPosition.x);
        int y = Mathf.RoundToInt(GridPosition.y);
        int otherX = Mathf.RoundToInt(a_slot.GridPosition.x);
        int otherY = Mathf.RoundToInt(a_slot.GridPosition.y);
        int deltaX = Mathf.Abs(x - otherX);
        int deltaY = Mathf.Abs(y - otherY);
        return deltaX + deltaY == 1;
    }

    public bool WallBetween(MapLayoutSlot a_slot)
    {
        // Only an impassable wall blocks; a wall that exists but is passable gives false.
        MapLayoutMapWall wall = Map.Instance.MapLayout.GetWallBetween(this, a_slot);
        if (wall != null && wall.Impassable)
        {
            return true;
        }
        return false;
    }

    public bool IsAt(Vector2 a_pos)
    {
        Vector2 gridPosition = GridPosition;
        return Mathf.RoundToInt(gridPosition.x) == Mathf.RoundToInt(a_pos.x) && Mathf.RoundToInt(GridPosition.y) == Mathf.RoundToInt(a_pos.y);
    }

    public bool InRow(float a_row)
    {
        return Mathf.RoundToInt(GridPosition.y) == Mathf.RoundToInt(a_row);
    }

    public bool InColumn(float a_column)
    {
        return Mathf.RoundToInt(GridPosition.x) == Mathf.RoundToInt(a_column);
    }

    /// <summary>
    /// The corners may be given in any order. The slot is inside if its position lies within the
    /// box widened by 0.2 on every side, so with corners (0,0) and (2,2), a slot at (2.1, 1) is
    /// inside and one at (2.3, 1) is not.
    /// </summary>
    public bool IsInArea(Vector2 a_first, Vector2 a_second)
    {
        float w_minX = Mathf.Min(a_first.x, a_second.x);
        float w_maxX = Mathf.Max(a_first.x, a_second.x);
        float w_minY = Mathf.Min(a_first.y, a_second.y);
        float w_maxY = Mathf.Max(a_first.y, a_second.y);

        Vector2 w_gridPosition = GridPosition;
        if (w_gridPosition.x + 0.2f < w_minX)
        {
            return false;
        }
        Vector2 w_gridPosition1 = GridPosition;
        if (w_gridPosition1.x - 0.2f > w_maxX)
        {
            return false;
        }
        Vector2 w_gridPosition2 = GridPosition;
        if (w_gridPosition2.y + 0.2f < w_minY)
        {
            return false;
        }
        if (GridPosition.y - 0.2f > w_maxY)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns a new list of this slot's spices that have the given trigger, leaving out any
    /// already in the applied list; the applied list itself is not changed here.
    /// </summary>
    public List<Spice> GetSpices(Spice.ActivationTriggerType a_activationTrigger, List<Spice> a_appliedSpices = null)
    {
        List<Spice> w_spices = new List<Spice>();
        for (int i = 0; i < Spices.Count; i++)
        {
            Spice w_spice = Spices[i];
            if (w_spice.ActivationTrigger == a_activationTrigger)
            {
                if (a_appliedSpices == null || !a_appliedSpices.Contains(w_spice))
                {
                    w_spices.Add(w_spice);
                }
            }
        }
        return w_spices;
    }

    /// <summary>
    /// Already-applied spices are skipped, and each newly queued spice is added to the applied list
    /// right away, so a later call won't queue it again. If the queue is empty afterwards, neither
    /// callback is invoked.
    /// </summary>
    public void ApplySpices(List<Spice> a_spices, Action<bool> a_onContinue, Action a_onFail, List<Spice> a_appliedSpices = null)
    {
        for (int i = 0; i < a_spices.Count; i++)
        {
            Spice w_spice = a_spices[i];
            if (a_appliedSpices == null || !a_appliedSpices.Contains(w_spice))
            {
                m_applySpicesQueue.Enqueue(w_spice);
                if (a_appliedSpices != null)
                {
                    a_appliedSpices.Add(w_spice);
                }
            }
        }
        if (m_applySpicesQueue.Count > 0)
        {
            ApplyNextSpice(true, a_onContinue, a_onFail);
        }
    }

    /// <summary>
    /// Each spice's Apply callback comes back here through OnNextSpiceApplied, so spices run
    /// strictly one after another. Once the queue is empty, the continuation receives the move
    /// permission gathered along the chain.
    /// </summary>
    private void ApplyNextSpice(bool a_allowMove, Action<bool> a_onContinue, Action a_onFail)
    {
        if (m_applySpicesQueue.Count > 0)
        {
            Spice w_nextSpice = m_applySpicesQueue.Dequeue();
            if (w_nextSpice != null)
            {
                w_nextSpice.Apply(delegate
                {
                    OnNextSpiceApplied(w_nextSpice, a_allowMove, a_onContinue, a_onFail);
                });
            }
        }
        else
        {
            a_onContinue(a_allowMove);
        }
    }

    private void OnNextSpiceApplied(Spice a_spice, bool a_allowMove, Action<bool> a_onContinue, Action a_onFail)
    {
        // After each spice the run may end on wounds. If TryEndRun returns true, the chain stops
        // here and failure is handled by the callback given to TryEndRun.
        if (!Player.Instance.TryEndRun(PlayerDeathType.Wounds, delegate
        {
            OnEndRun(a_onFail);
        }))
        {
            // Movement stays allowed only while every blocking spice applied so far is complete.
            // For example, if the permission is true and a blocking, incomplete spice is applied,
            // it becomes false for the rest of the chain.
            bool w_allowMove = a_allowMove && (!a_spice.BlocksPlayer || a_spice.Complete);
            ApplyNextSpice(w_allowMove, a_onContinue, a_onFail);
        }
    }

    private void OnEndRun(Action a_onFail)
    {
        a_onFail();
    }

    public void AttachSpice(Spice a_spice)
    {
        a_spice.transform.parent = GetAttachNode(a_spice);
    }

    /// <summary>
    /// The model's attach nodes are named by index, so a spice's position in m_spices picks node
    /// "0", "1" and so on. A spice not in the list, or an index with no matching node, falls back
    /// to node "0".
    /// </summary>
    private Transform GetAttachNode(Spice a_spice)
    {
        Transform w_attachNode = null;
        int w_spiceIndex = m_spices.IndexOf(a_spice);
        if (w_spiceIndex >= 0)
        {
            w_attachNode = m_model.FindAttachNode(w_spiceIndex.ToString());
        }
        if (w_attachNode == null)
        {
            w_attachNode = m_model.FindAttachNode("0");
        }
        return w_attachNode;
    }

    /// <summary>
    /// The spice sits m_spiceYOffset above its attach node, raised further by the laid-out height
    /// of the last card in Cards when the stack is not empty.
    /// </summary>
    public Vector3 GetSpiceWorldPosition(Spice a_spice)
    {
        float w_yOffset = m_spiceYOffset;
        if (m_cards.Count > 0)
        {
            int w_bottomCardIndex = Cards.Count - 1;
            Vector3 w_bottomCardPosition = Layout.GetPosition(Cards[w_bottomCardIndex], Cards, w_bottomCardIndex);
            w_yOffset += w_bottomCardPosition.y;
        }
        Transform w_attachNode = GetAttachNode(a_spice);
        return w_attachNode.TransformPoint(Vector3.up * w_yOffset);
    }

    /// <summary>
    /// A spice with no move target is attached immediately; one still moving is attached when
    /// OnSpiceArrived is called later. On a hidden slot the spice is hidden unless its id is
    /// already listed.
    /// </summary>
    public void AddSpice(Spice a_spice)
    {
        m_spices.Add(a_spice);
        if (a_spice.MoveTarget == null)
        {
            OnSpiceArrived(a_spice);
        }
        if (Hidden && !m_hiddenSpices.Contains(a_spice.InstanceId))
        {
            HideSpice(a_spice);
        }
    }

    /// <summary>
    /// A spice that was hidden here is shown again when removed, and its id is dropped from the
    /// hidden list.
    /// </summary>
    public void RemoveSpice(Spice a_spice)
    {
        m_spices.Remove(a_spice);
        if (m_hiddenSpices.Contains(a_spice.InstanceId))
        {
            ShowSpice(a_spice);
        }
    }

    private void RepositionSpices()
    {
        // Called from UpdateSlot, so the spices follow the stack height as cards come and go.
        foreach (Spice w_spice in m_spices)
        {
            w_spice.transform.position = GetSpiceWorldPosition(w_spice);
        }
    }

    /// <summary>
    /// Matches on the prefab's spice id, so every instance of that spice on the slot is destroyed.
    /// Iterating from the end keeps the indices valid if destroying removes entries from m_spices.
    /// </summary>
    public void DestroySpices(Spice a_spicePrefab)
    {
        for (int i = m_spices.Count - 1; i >= 0; i--)
        {
            if (m_spices[i].Id == a_spicePrefab.Id)
            {
                Spice w_spice = m_spices[i];
                w_spice.Destroy("spice_destroyed");
            }
        }
    }

    /// <summary>
    /// Completed encounter cards are darkened in addition to whatever the base container darkens.
    /// </summary>
    protected override bool CheckDarken(Card a_card)
    {
        if (base.CheckDarken(a_card))
        {
            return true;
        }
        EncounterCard w_encounterCard = a_card as EncounterCard;
        return w_encounterCard != null && w_encounterCard.Complete;
    }

    /// <summary>
    /// Destroys all spices first, then discards a copy of the card list as a single batch, so
    /// changes to Cards during the discard don't affect the batch; a_callback is passed on with the
    /// batch.
    /// </summary>
    public void Empty(Action<CardBatchDeal.Data> a_callback)
    {
        for (int i = m_spices.Count - 1; i >= 0; i--)
        {
            m_spices[i].Destroy("spice_destroyed");
        }
        CardBatchDeal.Data w_cardData = new CardBatchDeal.Data
        {
            Cards = new List<Card>(Cards),
            Callback = a_callback
        };
        Card.Discard(w_cardData);
    }

    /// <summary>
    /// Entry and exit slots, empty slots and slots blocked by a spice are never actionable.
    /// </summary>
    public bool IsActionable(MapLayout a_mapLayout)
    {
        if (a_mapLayout.Entry == this)
        {
            return false;
        }
        if (a_mapLayout.ExitSlot == this)
        {
            return false;
        }
        if (Cards.Count == 0)
        {
            return false;
        }
        if (SpiceBlocked)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Decrements only while hidden, so extra calls can't push the counter below zero. The handler
    /// receives false whenever the slot is visible after the call.
    /// </summary>
    public void SetShow()
    {
        if (Hidden)
        {
            m_hideCounter--;
        }
        if (!Hidden && OnSlotVisibilityChangeEvent != null)
        {
            OnSlotVisibilityChangeEvent(false);
        }
    }

    /// <summary>
    /// Only the first hide raises the event, so nested hides, where the counter goes from 1 to 2,
    /// stay silent.
    /// </summary>
    public void SetHide()
    {
        m_hideCounter++;
        if(m_hideCounter == 1 && OnSlotVisibilityChangeEvent != null)
        {
            OnSlotVisibilityChangeEvent(true);
        }
    }

    /// <summary>
    /// Brings cards and spices in line with Hidden. When hidden, cards not yet in the hidden list
    /// are moved to the hidden layout and unlisted spices are hidden. When visible, every hidden
    /// card and spice is brought back. Returns true only when a card move was started.
    /// </summary>
    public bool UpdateVisibility(bool a_quick)
    {
        bool w_scheduleUpdate = false;
        if (Hidden)
        {
            List<Card> w_cardsToHide = new List<Card>();
            for (int i = 0; i < Cards.Count; i++)
            {
                Card w_card = Cards[i];
                if (!m_hiddenCards.Contains(w_card))
                {
                    w_cardsToHide.Add(w_card);
                }
            }
            if (w_cardsToHide.Count > 0)
            {
                RepositionCards();
                HideSlotCards(w_cardsToHide, a_quick);
                w_scheduleUpdate = true;
            }
            for (int j = 0; j < Spices.Count; j++)
            {
                Spice w_spice = Spices[j];
                if (!m_hiddenSpices.Contains(w_spice.InstanceId))
                {
                    HideSpice(w_spice);
                }
            }
        }
        else
        {
            if (m_hiddenCards.Count > 0)
            {
                // ShowSlotCards copies the list it is given before removing entries, so passing
                // m_hiddenCards itself doesn't change the sequence it works through.
                ShowSlotCards(m_hiddenCards, a_quick);
                w_scheduleUpdate = true;
            }
            for (int j = 0; j < Spices.Count; j++)
            {
                Spice w_spice = Spices[j];
                if (m_hiddenSpices.Contains(w_spice.InstanceId))
                {
                    ShowSpice(w_spice);
                }
            }
        }
        return w_scheduleUpdate;
    }

    /// <summary>
    /// Copies the cards, unmarks them, then moves them along the hidden flight path over 0.5
    /// seconds, or instantly when a_quick is set. Leave and arrive effect names gain a "_medium"
    /// suffix when they are set, so X becomes X_medium.
    /// </summary>
    private void ShowSlotCards(IEnumerable<Card> a_cards, bool a_quick)
    {
        List<Card> w_cards = new List<Card>(a_cards);
        for (int i = 0; i < w_cards.Count; i++)
        {
            m_hiddenCards.Remove(w_cards[i]);
        }
        float w_travelTime = 0.5f;
        if (a_quick)
        {
            w_travelTime = 0f;
        }
        string w_leaveEffect = LeaveEffect;
        if (!string.IsNullOrEmpty(w_leaveEffect))
        {
            w_leaveEffect += "_medium";
        }
        string w_arriveEffect = ArriveEffect;
        if (!string.IsNullOrEmpty(w_arriveEffect))
        {
            w_arriveEffect += "_medium";
        }
        this.RepositionCards(w_cards, w_travelTime, 0f, m_hiddenFlightPath, w_leaveEffect, w_arriveEffect, null);
    }

    /// <summary>
    /// Same move as ShowSlotCards, but it records the cards as hidden; their targets come from
    /// GetCardPosition, which uses the hidden layout while Hidden is true.
    /// </summary>
    private void HideSlotCards(IEnumerable<Card> a_cards, bool a_quick)
    {
        List<Card> w_cards = new List<Card>(a_cards);
        for (int i = 0; i < w_cards.Count; i++)
        {
            m_hiddenCards.Add(w_cards[i]);
        }
        float w_travelTime = 0.5f;
        if (a_quick)
        {
            w_travelTime = 0f;
        }
        string w_leaveEffect = LeaveEffect;
        if (!string.IsNullOrEmpty(w_leaveEffect))
        {
            w_leaveEffect += "_medium";
        }
        string w_arriveEffect = ArriveEffect;
        if (!string.IsNullOrEmpty(w_arriveEffect))
        {
            w_arriveEffect += "_medium";
        }
        this.RepositionCards(w_cards, w_travelTime, 0f, m_hiddenFlightPath, w_leaveEffect, w_arriveEffect, null);
    }

    /// <summary>
    /// Parents the spice to its attach node and, if the slot is hidden, hides the spice unless its
    /// id is already listed.
    /// </summary>
    public void OnSpiceArrived(Spice a_spice)
    {
        AttachSpice(a_spice);
        if (Hidden && !m_hiddenSpices.Contains(a_spice.InstanceId))
        {
            HideSpice(a_spice);
        }
    }

    public void ShowSpice(Spice a_spice)
    {
        a_spice.Show();
        m_hiddenSpices.Remove(a_spice.InstanceId);
    }

    public void HideSpice(Spice a_spice)
    {
        a_spice.Hide();
        m_hiddenSpices.Add(a_spice.InstanceId);
    }

    /// <summary>
    /// Hidden state is handed over only when both slots are hidden: the id moves to the target's
    /// list, so the spice stays hidden with no new Hide call. A spice hidden here but moving to a
    /// visible slot is shown first. In the remaining case, AddSpice on a hidden target hides it.
    /// </summary>
    public void MoveSpice(Spice a_spice, MapLayoutSlot a_targetSlot)
    {
        m_spices.Remove(a_spice);
        bool w_wasHidden = Hidden && m_hiddenSpices.Contains(a_spice.InstanceId);
        m_hiddenSpices.Remove(a_spice.InstanceId);
        if (Hidden && a_targetSlot.Hidden)
        {
            a_targetSlot.m_hiddenSpices.Add(a_spice.InstanceId);
        }
        else if (w_wasHidden)
        {
            ShowSpice(a_spice);
        }
        a_targetSlot.AddSpice(a_spice);
    }

    /// <summary>
    /// Lifts the slot by LiftHeight and drops it back to its start after DownDelay, using two
    /// separate tweens on the local position. Spices flagged DontJumpOnFlip play their own reveal
    /// with a copy of the flip data, and the player counter plays the same reveal when it stands on
    /// this slot.
    /// </summary>
    public void PlayRevealAnimation(CardManager.CardFlipData a_revealData)
    {
        Vector3 w_startPos = transform.localPosition;
        Vector3 w_revealPos = transform.localPosition + a_revealData.LiftHeight;
        Go.to(transform, a_revealData.UpTime, new GoTweenConfig().localPosition(w_revealPos, false).setEaseType(a_revealData.UpEase));
        Go.to(transform, a_revealData.DownTime, new GoTweenConfig().localPosition(w_startPos, false).setEaseType(a_revealData.DownEase).setDelay(a_revealData.DownDelay));
        MapLayoutSlot component = GetComponent<MapLayoutSlot>();
        if (component != null)
        {
            foreach (Spice w_spice in component.Spices)
            {
                if (w_spice.DontJumpOnFlip)
                {
                    CardManager.CardFlipData w_spiceRevealData = new CardManager.CardFlipData(a_revealData);
                    w_spice.PlayRevealAnimation(w_spiceRevealData);
                }
            }
            PlayerCounter w_player = Map.Instance.PlayerCounter;
            if (w_player.CurrentSlot == component)
            {
                w_player.PlayRevealAnimation(a_revealData);
            }
        }
    }
}
