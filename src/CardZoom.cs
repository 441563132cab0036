/*
 * Shows a card enlarged in a dedicated container at one of several preset poses, then resolves the
 * zoom through confirm or cancel callbacks. Zoom deals the card in, or skips straight ahead if it
 * is already in the container. Arrival is optionally wrapped in an EventManager event before
 * OnZoomArrived runs. That method either locks selection onto the card and installs select and
 * cancel actions, or starts a timer that Update turns into an automatic Confirm. Confirm and
 * Cancel share one re-entry flag, restore selection state in ExecuteAction and then call the
 * chosen action. Container add and remove events also darken the scene while the container holds
 * cards.
 */
using Fentera;
using NodeCanvas.Framework;
using System;
using UnityEngine;

public class CardZoom : MonoBehaviour
{

    [SerializeField] private CardContainer m_container;
    [SerializeField] private Transform m_centrePos;
    [SerializeField] private Transform m_leftPos;
    [SerializeField] private Transform m_rightPos;
    [SerializeField] private Transform m_wheelPos;
    [SerializeField] private Transform m_pendulumPos;
    [SerializeField] private Transform m_farLeftPos;

    public class ZoomData
    {
        public Card Card;
        public Type EventType;
        public Action<Card> ConfirmAction;
        public IStringLibraryReader ConfirmText;
        public Action<Card> CancelAction;
        public IStringLibraryReader CancelText;
        public IStringLibraryReader TitleText;
        public object[] TitleArgs;
        public PositionType Position;
        public CardInfoPanel InfoPanel;
        public Action<ZoomData> OnZoomArrived;
        public CardContainerLayout LayoutPrefab;
        /// <summary>
        /// A negative ConfirmTime waits for player input. A positive value confirms automatically
        /// after that many seconds.
        /// </summary>
        public float ConfirmTime = -1;
        public float DealDuration = 0.5f;
        public string Sting;
        public StringLibrary contextStringLibrary;
    }

    public enum PositionType
    {
        Centre,
        Left,
        Right,
        Wheel,
        Pendulum,
        FarLeft
    }

    public static readonly float DefaultConfirmTime = 1.0f;

    public CardContainer Container
    {
        get { return m_container; }
    }

    /// <summary>
    /// Whether selection was blocked before SelectCard changed it; ExecuteAction restores this
    /// state.
    /// </summary>
    private bool m_reblockSelection = false;
    /// <summary>
    /// Set while Confirm or Cancel runs, so a second input during the action is ignored.
    /// </summary>
    private bool m_processingInput = false;
    private float m_confirmTimer;
    /// <summary>
    /// The zoom awaiting automatic confirmation. ExecuteAction clears it, which stops the Update
    /// countdown.
    /// </summary>
    private ZoomData m_timedData;

    private CardContainerLayout m_defaultLayoutPrefab;

    private void Awake()
    {
        // Captures the layout the container starts with as the fallback when a ZoomData has no
        // LayoutPrefab.
        m_defaultLayoutPrefab = Container.LayoutPrefab;
        Container.TransitionCardInEvent += OnTransitionCardIn;
        Container.CardRemovedEvent += OnCardRemoved;
    }

    private void OnDestroy()
    {
        Container.TransitionCardInEvent -= OnTransitionCardIn;
        Container.CardRemovedEvent -= OnCardRemoved;
    }

    private void Update()
    {
        // Counts down in real frames. With ConfirmTime 1.0 at 60 fps, Confirm fires after about 60
        // updates.
        if (m_timedData != null && m_confirmTimer > 0)
        {
            m_confirmTimer -= Time.deltaTime;
            if (m_confirmTimer <= 0)
            {
                Confirm(m_timedData);
            }
        }
    }

    public void Zoom(ZoomData a_data)
    {
        // A card already in the zoom container is not re-dealt or re-posed; only its arrival
        // handling runs again.
        if (a_data.Card.Container != Container)
        {
            Transform position = GetPosition(a_data.Position);
            // Copies the preset's local pose onto the container before dealing, so the card lands
            // at that spot.
            Container.transform.localPosition = position.localPosition;
            Container.transform.localRotation = position.localRotation;
            Container.transform.localScale = position.localScale;

            CardContainerLayout layoutPrefab = a_data.LayoutPrefab;
            if (layoutPrefab == null)
            {
                layoutPrefab = m_defaultLayoutPrefab;
            }
            Container.SetLayout(layoutPrefab);

            Card.Deal(new Card.DealData()
            {
                Card = a_data.Card,
                ToContainer = Container,
                Duration = a_data.DealDuration,
                Callback = (Card c, CardContainer cc) =>
                {
                    TriggerEvent(a_data, OnZoomArrived);
                },
                ContainerArriveEffect = string.Empty,
                ContainerLeaveEffect = string.Empty
            });
        }
        else
        {
            TriggerEvent(a_data, OnZoomArrived);
        }
    }

    /// <summary>
    /// When an event type is given, the callback runs only once the EventManager event completes
    /// for an agent made from the card.
    /// </summary>
    private void TriggerEvent(ZoomData a_data, Action<ZoomData> a_callback)
    {
        if (a_data.EventType != null)
        {
            EventManager.Trigger(a_data.EventType, Agent.Make(a_data.Card), (Agent a) =>
            {
                a_callback(a_data);
            });
        }
        else
        {
            a_callback(a_data);
        }
    }

    private void SelectCard(Card a_card)
    {
        UISelectableGroup selectableGroup = Container.SelectableGroup;
        selectableGroup.DefaultSelectable = a_card.Selectable;

        // Need to cache reblock status so it is not clobbered by UnlockGroup and TrySetGroup below
        m_reblockSelection = selectableGroup.Selection.IsBlocked;

        // Clears the previous lock, selection and hover before selecting the card. The group is
        // re-locked only if selecting the card succeeds.
        UISelection.UnlockHoveredObject(selectableGroup);
        UISelection.UnlockGroup(selectableGroup);
        UISelection.TryClearGroup(selectableGroup);
        UISelection.TryClearHover(selectableGroup);
        if (UISelection.TrySetGroup(selectableGroup, a_card.Selectable))
        {
            UISelection.LockGroup(selectableGroup);
            UISelection.LockHoveredObject(selectableGroup);
        }
    }

    private void OnZoomArrived(ZoomData a_data)
    {
        if (!string.IsNullOrEmpty(a_data.Sting))
        {
            a_data.Card.TriggerSting(a_data.Sting);
        }
        
        // If the card is not in the container when arrival fires, the zoom is abandoned. The first
        // non-null callback, in the order confirm, cancel, arrival, is invoked with null.
        if (a_data.Card.Container != Container)
        {
            UISelectableGroup selectableGroup = Container.SelectableGroup;
            UISelection.UnlockGroup(selectableGroup);
            UISelection.UnlockHoveredObject(selectableGroup);

            if (a_data.ConfirmAction != null)
            {
                a_data.ConfirmAction(null);
            }
            else if (a_data.CancelAction != null)
            {
                a_data.CancelAction(null);
            }
            else if (a_data.OnZoomArrived != null)
            {
                a_data.OnZoomArrived(null);
            }
        }
        else
        {
            if (a_data.InfoPanel != null)
            {
                // Calling OnZoomArrived before SetActions lets the arrival callback act before the
                // selectable actions are installed.
                a_data.InfoPanel.Set(a_data.Card, 0);
            }

            if (a_data.OnZoomArrived != null)
            {
                a_data.OnZoomArrived(a_data);
            }

            if (a_data.ConfirmTime < 0)
            {
                SelectCard(a_data.Card);
                SetActions(a_data);
            }
            else
            {
                m_confirmTimer = a_data.ConfirmTime;
                m_timedData = a_data;
            }
        }
    }

    private void SetActions(ZoomData a_data)
    {
        UISelectableGroup selectableGroup = Container.SelectableGroup;

        selectableGroup.ContextStringLibrary = a_data.contextStringLibrary;

        // The select and cancel actions are installed only when the matching callback exists.
        // Otherwise they are reset to null, so actions from a previous zoom do not linger.
        a_data.Card.Selectable.SelectAction = a_data.ConfirmAction != null ? (UISelectable s) => { Confirm(a_data); } : null;
        Container.SelectableGroup.SelectContextText = a_data.ConfirmText;

        a_data.Card.Selectable.CancelAction = a_data.CancelAction != null ? (UISelectable s) => { Cancel(a_data); } : null;
        Container.SelectableGroup.CancelContextText = a_data.CancelText;

        Container.SelectableGroup.TitleContextText = a_data.TitleText;
        Container.SelectableGroup.TitleContextParams = a_data.TitleArgs;

        // Refreshes the nav bar so the new context texts and title are shown.
        UI2D.Instance.PrimaryNavBar.Refresh();
    }

    public void SendCancel(ZoomData a_data)
    {
        Cancel(a_data);
    }

    public void SendConfirm(ZoomData a_data)
    {
        Confirm(a_data);
    }

    private void Confirm(ZoomData a_data)
    {
        if (m_processingInput == false)
        {
            m_processingInput = true;

            Container.SelectableGroup.TitleContextText = null;
            Container.SelectableGroup.TitleContextParams = null;
            UI2D.Instance.PrimaryNavBar.Refresh();

            UIManager.Instance.TriggerEffect("zoom_confirm");

            if (a_data.InfoPanel != null)
            {
                a_data.InfoPanel.Set(null, 0);
            }

            // Confirm and Cancel differ only in the effect played and the action run.
            ExecuteAction(a_data.ConfirmAction);
        }
    }

    private void Cancel(ZoomData a_data)
    {
        if (m_processingInput == false)
        {
            m_processingInput = true;

            Container.SelectableGroup.TitleContextText = null;
            Container.SelectableGroup.TitleContextParams = null;
            UI2D.Instance.PrimaryNavBar.Refresh();

            UIManager.Instance.TriggerEffect("zoom_cancel");

            if (a_data.InfoPanel != null)
            {
                a_data.InfoPanel.Set(null, 0);
            }

            ExecuteAction(a_data.CancelAction);
        }
    }

    private void ExecuteAction(Action<Card> a_action)
    {
        UISelectableGroup selectableGroup = Container.SelectableGroup;
        // Puts selection back to how it was before SelectCard: blocked again if it was blocked,
        // otherwise just unlocked.
        if (m_reblockSelection)
        {
            UISelection.BlockSelection(selectableGroup);
        }
        else
        {
            UISelection.UnlockGroup(selectableGroup);
        }

        if (a_action != null)
        {
            // The action receives the container's top card, not a_data.Card; on the abandon path
            // in OnZoomArrived the callbacks get null instead.
            a_action(Container.TopCard);
        }

        m_timedData = null;

        // The flag is cleared only after the action returns, so an action that itself calls
        // Confirm or Cancel is ignored.
        m_processingInput = false;
    }

    private void OnTransitionCardIn(Card a_card)
    {
        // Darkens the scene when the container is empty at the moment a card starts moving in.
        // OnCardRemoved lifts the darkening once the container is empty again.
        if (Container.Cards.Count == 0)
        {
            UI3D.Instance.Darken(true);
        }

        TriggerVoice(a_card);
    }

    private void OnCardRemoved(Card a_card)
    {
        if (Container.Cards.Count == 0)
        {
            UI3D.Instance.Darken(false);
        }
    }

    private Transform GetPosition(PositionType a_pos)
    {
        switch (a_pos)
        {
            case PositionType.Centre:
                return m_centrePos;
            case PositionType.Left:
                return m_leftPos;
            case PositionType.Right:
                return m_rightPos;
            case PositionType.Wheel:
                return m_wheelPos;
            case PositionType.Pendulum:
                return m_pendulumPos;
            case PositionType.FarLeft:
                return m_farLeftPos;
            default:
                // Any value outside the six defined positions throws.
                throw new NotSupportedException();
        }
    }

    private void TriggerVoice(Card a_card)
    {
        
        // The view voice line plays for every card except an encounter card while an encounter is
        // running.
        if (!(a_card is EncounterCard) || Encounter.Instance == null)
        {
            Voice.Instance.PostTrigger(Voice.Trigger.ViewCard);
        }
        
    }
}
