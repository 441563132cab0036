/*
 * Runs a card wheel. DrawCards flattens segment data (resolved card links plus freshly created
 * chance cards) into an ordered segment list, and SpreadCards deals those cards into the spin
 * container. StartSpin and StopSpin drive a spin that Update advances each frame through the In,
 * Looping, Out and Finishing states. The current segment is derived from Yaw on the assumption
 * that m_segments and the spin container's cards line up by index, and when Finishing settles,
 * OnSpinComplete receives that segment. DrawCards must run first, since it assigns the spin
 * container that the Yaw setter rotates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using NodeCanvas.Framework;

public class WheelOfFortune : MonoBehaviour
{
    [Serializable]
    public class WheelData
    {
        [IncludeParseVariables]
        public List<WheelOfFortune.SegmentData> Segments;

        public int SegmentCount { get { return Segments.Count; } }
    }

    [Serializable]
    public class SegmentData
    {
        [IncludeParseVariables]
        public List<ChanceCardTask.ChanceTypeDescriptor> ChanceTypeDescriptors = new List<ChanceCardTask.ChanceTypeDescriptor>();
        public BBParameter<List<CardLink>> BBCards = new BBParameter<List<CardLink>>();
        public string Id = string.Empty;

        /// <summary>
        /// Counts only linked cards, not chance cards, and is 0 when the parameter or its value is
        /// null.
        /// </summary>
        public int Count
        {
            get { return BBCards != null && BBCards.value != null ? BBCards.value.Count : 0; }
        }
    }

    public class CardSegment
    {
        public Card card;
        public string Id;
    }

    /// <summary>
    /// In ramps up, Looping turns at full speed until StopSpin, Out slows down, Finishing eases
    /// onto a segment centre, and None stops Update.
    /// </summary>
    private enum SpinState
    {
        None,
        In,
        Looping,
        Out,
        Finishing
    }

    public delegate void Delegate();
    public delegate void SegmentDelegate(CardSegment a_segment);

    [SerializeField]
    private UISelectable m_selectable;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    [SerializeField]
    private int m_numRespins;

    [SerializeField]
    private WheelOfFortuneConfig m_config;

    [SerializeField]
    private Dialogue m_nudgePromptDialoguePrefab;

    private Quaternion? m_goto;
    private Quaternion m_lastRotation;
    private float[] m_rotationBuffer;
    private int m_bufferIndex;

    [SerializeField]
    private float m_inDuration = 1.5f;
    [SerializeField]
    private AnimationCurve m_inCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private AnimationCurve m_outCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private float m_finishDuration = 0.5f;
    [SerializeField]
    private AnimationCurve m_finishCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private float m_spreadInterval = 0.3f;
    [SerializeField]
    private float m_spreadDurationPerCard = 0.5f;

    private List<CardSegment> m_segments = new List<CardSegment>();
    private List<ChanceCard> m_createdChanceCards = new List<ChanceCard>();
    private List<Card> m_duplicatedCards = new List<Card>();

    [NonSerialized]
    public bool CanPromptReplay = true;
    [NonSerialized]
    public List<Agent> ReplayTrackers = new List<Agent>();

    private SpinState m_spinState;

    private CardContainer m_drawContainer;
    private CardContainer m_spinContainer;
    private WheelSpinLayout m_containerLayout;

    /// <summary>
    /// Per-state timing: m_stateRotations is the state's length in turns of m_turnDuration,
    /// m_lastRotations holds the elapsed turns seen last frame, and m_flipCurve makes the curve
    /// slow the wheel instead of speeding it.
    /// </summary>
    private SpinState m_nextState;
    private float m_stateStart;
    private AnimationCurve m_stateCurve;
    private bool m_flipCurve;
    private float m_stateRotations;
    private float m_lastRotations;
    private CardSegment m_highlightSegment;

    private int m_spinBackwards;
    private float m_finishStartRot;
    private float m_finishTargetRot;

    /// <summary>
    /// Negative values clamp to 0.
    /// </summary>
    public int RespinsLeft
    {
        get { return m_numRespinsLeft; }
        set { m_numRespinsLeft = Mathf.Clamp(value, 0, int.MaxValue); }
    }
    private int m_numRespinsLeft;

    public int NudgesLeft
    {
        get { return m_numNudgesLeft; }
        set { m_numNudgesLeft = Mathf.Clamp(value, 0, int.MaxValue); }
    }
    private int m_numNudgesLeft;

    private float m_turnDuration;
    private float m_outDuration;
    private float m_outVariance;

    private float m_yaw;
    /// <summary>
    /// Wraps into 0..360 before rotating the spin container about its local Y, so -30 becomes 330
    /// and 725 becomes 5.
    /// </summary>
    private float Yaw
    {
        get { return m_yaw; }
        set
        {
            m_yaw = value;

            while (m_yaw < 0.0f)
                m_yaw += 360.0f;
            while (m_yaw > 360.0f)
                m_yaw -= 360.0f;

            m_spinContainer.transform.localRotation = Quaternion.Euler(0.0f, m_yaw, 0.0f);
        }
    }

    public int SpinBackwards
    {
        get { return m_spinBackwards; }
        set { m_spinBackwards = value; }
    }

    public CardContainer DrawContainer { get { return m_drawContainer; } }
    public CardContainer SpinContainer { get { return m_spinContainer; } }

    public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }

    public SegmentDelegate OnSpinComplete { get; set; }
    public Delegate OnSpinFullSpeed { get; set; }

    public List<CardSegment> Segments { get { return m_segments; } }
    public List<ChanceCard> CreatedChanceCards { get { return m_createdChanceCards; } }
    public List<Card> DuplicatedCards { get { return m_duplicatedCards; } }
    public float SpreadDurationPerCard { get { return m_spreadDurationPerCard; } }
    public WheelOfFortuneConfig Config { get { return m_config; } }
    public Dialogue NudgePromptDialoguePrefab { get { return m_nudgePromptDialoguePrefab; } }

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_spinState == SpinState.None)
        {
            return;
        }

        if(m_spinState == SpinState.Finishing)
        {
            // Finishing ignores turn timing and lerps Yaw from start to target over
            // m_finishDuration; the callback gets null when there are no segments.
            float percent = Mathf.Clamp01((Time.time - m_stateStart) / m_finishDuration);
            Yaw = Mathf.Lerp(m_finishStartRot, m_finishTargetRot, m_finishCurve.Evaluate(percent));

            if(percent >= 1.0f)
            {
                if (OnSpinComplete != null)
                    OnSpinComplete(m_segments.Count > 0 ? m_segments[GetCurrentIndex()] : null);
                SetState(SpinState.None);
            }
            return;
        }

        float duration = m_turnDuration;

        // percentComplete counts elapsed time in turns (time / m_turnDuration), and
        // progressPercent is the part new since last frame, which becomes this frame's rotation
        // once scaled by the curve.
        float percentComplete = Mathf.Max(0.0f, (Time.time - m_stateStart) / duration);
        float progressPercent = (percentComplete - m_lastRotations);

        if(!IsStateInfinite())
        {
            // In scales by the rising curve to accelerate, while Out uses 1 − curve to decelerate.
            // With m_turnDuration 0.5 and m_inDuration 1.5, the curve is sampled over 3 turns of
            // time.
            float curvePercent = Mathf.Clamp01(m_stateCurve.Evaluate(percentComplete / m_stateRotations));
            if (!m_flipCurve)
                progressPercent *= curvePercent;
            else
                progressPercent *= (1.0f - curvePercent);
        }

        // Any positive SpinBackwards value reverses the direction.
        if (m_spinBackwards > 0)
            progressPercent = -progressPercent;

        Yaw += progressPercent * 360.0f;
        m_lastRotations = percentComplete;

        if (percentComplete >= m_stateRotations)
        {
            // Looping never moves on by itself: each full turn rebases the start time and the
            // elapsed count by one turn, so the per-frame delta stays continuous.
            if(IsStateInfinite())
            {
                m_stateStart += duration;
                --m_lastRotations;
            }
            else
            {
                SetState(m_nextState);
            }
        }

        if(m_spinContainer.Cards.Count > 0 && m_spinState != SpinState.Finishing)
        {
            // The segment under the pointer comes from Yaw offset by half a card. With 4 cards
            // (90° each) and Yaw 100, a is 55, and (360 − 55) / 90 = 3.39 gives index 3.
            float cardRot = 360.0f / m_spinContainer.Cards.Count;
            float a = Yaw - cardRot / 2.0f;
            while (a < 0.0f) a += 360.0f;
            while (a > 360.0f) a -= 360.0f;

            CardSegment segment = m_highlightSegment;
            m_highlightSegment = m_segments[(int)((360.0f - a) / cardRot)];

            // Only during Out does the ghost highlight follow the wheel, popping the previous
            // segment's highlight before pushing the new one.
            if (m_spinState == SpinState.Out && segment != m_highlightSegment)
            {
                if (segment != null)
                    segment.card.PopHighlight(false);
                m_highlightSegment.card.PushHighlight(Card.HighlightType.Ghost);
            }
        }
    }

    public void DrawCards(WheelData a_data, WheelSpinTask.SHUFFLE_TYPE a_shuffleType)
    {
        m_spinContainer = DeckManager.Instance.WheelSpinContainer;
        m_containerLayout = m_spinContainer.Layout as WheelSpinLayout;

        Yaw = 0.0f;

        m_segments.Clear();
        m_createdChanceCards.Clear();
        m_duplicatedCards.Clear();

        List<CardSegment> segments = new List<CardSegment>();
        int maxLengthNum = 0;

        List<List<Card>> cards = new List<List<Card>>();
        // Each source segment gets its own card list: linked cards first, then Count new chance
        // cards per descriptor, each recorded in m_createdChanceCards.
        for(int i = 0; i < a_data.Segments.Count; ++i)
        {
            cards.Add(new List<Card>());

            var segment = a_data.Segments[i];

            if (segment.BBCards != null && segment.BBCards.value != null)
            {
                for(int j = 0; j < segment.BBCards.value.Count; ++j)
                {
                    cards[i].Add(segment.BBCards.value[j].Resolve());
                }
            }

            for(int j = 0; j < segment.ChanceTypeDescriptors.Count; ++j)
            {
                var descriptor = segment.ChanceTypeDescriptors[j];
                for(int k = 0; k < descriptor.Count; ++k)
                {
                    ChanceCard chanceCard = CreateChanceCard(descriptor.ChanceType);
                    m_createdChanceCards.Add(chanceCard);
                    cards[i].Add(chanceCard);
                }
            }
        }

        bool finished = true;

        switch(a_shuffleType)
        {
            // Round robin takes the card at depth maxLengthNum from each list until a pass adds
            // nothing, so lists [a1, a2] and [b1] give a1, b1, a2.
            case WheelSpinTask.SHUFFLE_TYPE.RoundRobin:
                while (finished)
                {
                    finished = false;
                    for(int i = 0; i < a_data.Segments.Count; ++i)
                    {
                        var segmentDatat = a_data.Segments[i];
                        List<Card> cardList = cards[i];

                        if(cardList.Count > maxLengthNum)
                        {
                            CardSegment cardSegment = new CardSegment();

                            cardSegment.Id = segmentDatat.Id;
                            cardSegment.card = cardList[maxLengthNum];
                            segments.Add(cardSegment);

                            finished = true;
                        }
                    }
                    maxLengthNum++;
                }
                break;
            // Both modes concatenate the lists in order, and Random then shuffles the result. A
            // shuffle type not listed here adds no segments.
            case WheelSpinTask.SHUFFLE_TYPE.Random:
            case WheelSpinTask.SHUFFLE_TYPE.ListByList:
                for (int i = 0; i < a_data.Segments.Count; ++i)
                {
                    var segmentData = a_data.Segments[i];
                    List<Card> cardList = cards[i];

                    for(int j = 0; j < cardList.Count; ++j)
                    { 
                        CardSegment cardSegment = new CardSegment();

                        cardSegment.Id = segmentData.Id;
                        cardSegment.card = cardList[j];
                        segments.Add(cardSegment);

                        finished = true;
                    }
                }
                if (a_shuffleType == WheelSpinTask.SHUFFLE_TYPE.Random)
                    segments.Shuffle();
                break;
        }

        m_drawContainer = DeckManager.Instance.WheelDrawContainer;

        for (int i = 0; i < segments.Count; ++i)
        {
            CardSegment cardSegment = segments[i];
            m_segments.Add(cardSegment);
        }

        // Layout capacity matches the segment count, and the respin allowance resets.
        m_containerLayout.CardCapacity = m_segments.Count;
        m_numRespinsLeft = m_numRespins;
    }

    /// <summary>
    /// Deals cards in segment order, the order the index lookups in Update and SetState rely on.
    /// With 8 cards and a 0.3 s interval, 0.5 + 2.4 + 0.25 = 3.15 s pass before respins reset and
    /// the callback runs.
    /// </summary>
    public IEnumerator SpreadCards(Action a_callback)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < m_segments.Count; ++i)
        {
            CardSegment segment = m_segments[i];
            Card card = segment.card;
            
            Card.Deal(card, m_spinContainer);
            yield return new WaitForSeconds(m_spreadInterval);
        }

        yield return new WaitForSeconds(0.25f);;

        m_numRespinsLeft = m_numRespins;
        if (a_callback != null)
            a_callback();
    }

    private ChanceCard CreateChanceCard(ChanceType a_chanceType)
    {
        ChanceCard prefab = CardManager.Instance.GetChanceCardPrefab(a_chanceType);
        return Card.Create(prefab, DeckManager.Instance.OffscreenContainer, true) as ChanceCard;
    }

    private void SetState(SpinState state)
    {
        // Every state change resets the elapsed-turn count and the start time, so each state's
        // curve starts at zero.
        m_lastRotations = 0.0f;

        m_spinState = state;
        m_stateStart = Time.time;
        m_flipCurve = false;

        switch (state)
        {
            case SpinState.In:
                m_nextState = SpinState.Looping;
                m_stateCurve = m_inCurve;
                m_stateRotations = m_inDuration / m_turnDuration;
                break;
            case SpinState.Looping:
                m_nextState = SpinState.Out;
                m_stateCurve = null;
                m_stateRotations = 1.0f;
                if (OnSpinFullSpeed != null)
                    OnSpinFullSpeed();
                break;
            case SpinState.Out:
                m_nextState = SpinState.Finishing;
                m_stateCurve = m_outCurve;
                m_flipCurve = true;
                // Out lasts m_outDuration × (1 ± m_outVariance) seconds, picked at random; for 2 s
                // and 0.25 that is 1.5 to 2.5 s, or 3 to 5 turns at 0.5 s per turn.
                m_stateRotations = (m_outDuration + m_outVariance * m_outDuration - UnityEngine.Random.Range(0.0f, m_outVariance * m_outDuration * 2.0f)) / m_turnDuration;
                break;
            case SpinState.Finishing:
                {
                    m_nextState = SpinState.None;

                    float cardRot = 360.0f / m_spinContainer.Cards.Count;
                    float startYaw = Yaw;
                    // The target puts the highlighted card's centre under the pointer, and the
                    // delta is wrapped to the shorter way round. With 4 cards, index 1 gives 270,
                    // and from Yaw 10 the delta of 260 becomes −100.
                    float targetYaw = 360.0f - ((m_highlightSegment == null) ? 0 : m_spinContainer.Cards.IndexOfRef(m_highlightSegment.card) * cardRot);
                    float deltaYaw = targetYaw - startYaw;

                    float deltaSign = Mathf.Sign(deltaYaw);
                    if(Mathf.Abs(deltaYaw) > 180.0f)
                    {
                        deltaYaw += deltaSign * -360.0f;
                    }

                    m_finishStartRot = startYaw;
                    m_finishTargetRot = m_finishStartRot + deltaYaw;
                    break;
                }
            default:
                m_nextState = SpinState.None;
                break;
        }
    }

    private bool IsStateInfinite()
    {
        // Only Looping repeats; every other state ends when its turn count is reached.
        return m_spinState == SpinState.Looping;
    }

    public void StartSpin(float a_turnDuration)
    {
        m_turnDuration = a_turnDuration;
        SetState(SpinState.In);
    }

    /// <summary>
    /// Uses the turn duration set by StartSpin to convert the out time into turns.
    /// </summary>
    public void StopSpin(float a_outDuration, float a_outVariance)
    {
        m_outDuration = a_outDuration;
        m_outVariance = a_outVariance;
        SetState(SpinState.Out);
    }

    /// <summary>
    /// Returns -1 when no segment is highlighted.
    /// </summary>
    public int GetCurrentIndex()
    {
        return m_segments.IndexOf(m_highlightSegment);
    }

    public void GoToSegment(int a_index)
    {
        // Jumps straight to Finishing from any state, easing the wheel onto the given segment and
        // then firing OnSpinComplete; an index out of range throws.
        GoToSegment(Segments[a_index]);
    }

    private void GoToSegment(CardSegment segment)
    {
        m_highlightSegment = segment;
        SetState(SpinState.Finishing);
    }
}
