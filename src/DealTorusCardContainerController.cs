/*
 * Places cards on a rotating torus. SetOverrideLimits builds a fixed pool of slots and a queue of
 * free slot indices. Add puts a card in the next free slot with a random radius and a short entry
 * blend. Update then computes, every frame, each occupied slot's torus pose and blends the card
 * toward it. RemoveLerp returns a card's slot to the queue, and RemoveCard resets all slots once
 * the card list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DealTorusCardContainerController : MonoBehaviour
{
    [SerializeField] CardContainer m_container = null;
    [SerializeField] protected Torus m_torus = null;
    /// <summary>
    /// Add draws each radius uniformly from 1 to 1 + this value, so 0 puts every card on the base
    /// radius.
    /// </summary>
    [SerializeField] protected float m_radiusMultiplier = 0f;
	/// <summary>
	/// Multiplied by pi and added to every card's torus phase.
	/// </summary>
	[SerializeField] protected float m_torusCycleOffset = 0f;
    [SerializeField] protected AnimationCurve m_lerpCurveXZ = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] protected AnimationCurve m_lerpCurveY = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] protected AnimationCurve m_lerpRotationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    /// <summary>
    /// m_overrideCardLimit is the number of slots, and m_positionLimit the number of angular
    /// positions around the torus.
    /// </summary>
    int m_overrideCardLimit = 0;
    int m_positionLimit = 0;
    /// <summary>
    /// Time origin for the torus phase, reset by SetOverrideLimits.
    /// </summary>
    float m_startTime;

    protected struct CardLerp
	{
		public Card Card;
		public float Time;
		public float Duration;
    }

	/// <summary>
	/// Kept in step with m_cards by index: Add inserts at the same index and RemoveLerp removes the
	/// card's entry. Only Card is set on these entries.
	/// </summary>
	protected List<CardLerp> m_cardLerps = new List<CardLerp>();
    protected struct CardPosition
    {
        public Card Card;
        public CardLerp Lerp;
        public float Radius;
        public bool Hidden;
    }

    List<Card> m_cards = new List<Card>();
    /// <summary>
    /// Slot table indexed by slot number. A default entry with a null card is a free slot, and
    /// m_freeCardPositions queues the free slot numbers.
    /// </summary>
    List<CardPosition> m_cardPositions = new List<CardPosition>();
    Queue<int> m_freeCardPositions = new Queue<int>();

    public CardContainer Container { get { return m_container; } }
    public List<Card> Cards { get { return m_cards; } }

    void Update()
    {
        if (m_cardPositions.Count == 0) { return; }

        // Slots are spread over the position ring: slot i maps to position m_positionLimit - 1 -
        // (int)(i * m_positionLimit / slotCount). Example: 10 positions and 5 slots give a
        // multiplier of 2, so slot 0 maps to 9, slot 1 to 7 and slot 4 to 1, with an angle step of
        // 2π/10.
        float radianIncrement = (2 * Mathf.PI) / m_positionLimit;
        float positionMultiplier = m_positionLimit / (float)m_cardPositions.Count;

        for (int i = 0; i < m_cardPositions.Count; i++)
        {
            CardPosition cardPosition = m_cardPositions[i];
            Card card = cardPosition.Card;
            int index = m_positionLimit - 1 - (int)(i * positionMultiplier);
            // Free slots are skipped.
            if (card == null) { continue; }
            // Hidden cards are deactivated but still moved along the torus.
            if (cardPosition.Hidden)
            {
                card.gameObject.SetActive(false);
            }

            Vector3 targetPosition = card.transform.position;
            Quaternion targetRotation = card.transform.rotation;

            // Torus Calc
            float animSpeed = (Time.time - m_startTime + m_torus.SpeedOffset) * m_torus.Speed + m_torusCycleOffset * Mathf.PI + index * radianIncrement;
            // The section comes from the ring position modulo the torus's section count.
            int section = index % m_torus.Sections;

			Vector3 position = targetPosition;
			Quaternion rotation = targetRotation;
            m_torus.CalculateTorus(animSpeed, section, out position, out rotation, cardPosition.Radius);

            SetLerp(cardPosition.Lerp, position, rotation, card.transform, card.transform.localPosition, card.transform.localRotation);
        }
    }

    public void SetOverrideLimits(int a_cardLimit, int a_positionLimit)
    {
        // Drops every current slot assignment and rebuilds the pool from scratch.
        m_cardPositions.Clear();
        m_freeCardPositions.Clear();
        m_overrideCardLimit = a_cardLimit;
        m_positionLimit = a_positionLimit;

        // Every slot starts free with radius 1, queued in ascending order, so Add fills slot 0
        // first.
        while (m_cardPositions.Count < m_overrideCardLimit)
        {
            m_freeCardPositions.Enqueue(m_cardPositions.Count);

            CardPosition cardPosition = new CardPosition
            {
                Radius = 1f,
            };

            m_cardPositions.Add(cardPosition);
        }

        m_startTime = Time.time;
    }

    // public functions
    public void Add(Card a_card, int a_index)
    {
        if(m_freeCardPositions.Count == 0)
        {
            Debug.LogError("m_freeCardPositions should not be 0, something is not using " +
                           "DealAttractContainerLayout correctly.");
        }
        // Slots are taken in queue order, so released slots are reused only after the initial
        // ones, in the order they were freed.
        int index = m_freeCardPositions.Dequeue();

        // The entry blend starts now and lasts 0.4 seconds. The slot is marked Hidden when a lower
        // slot shares its ring position.
        CardPosition cardPosition = new CardPosition
        {
            Card = a_card,
            Radius = UnityEngine.Random.Range(1f, 1f + m_radiusMultiplier),
            Lerp = new CardLerp
            {
                Card = a_card,
                Time = Time.time,
                Duration = 0.4f,
            },
            Hidden = IsVisibleIndex(index, m_positionLimit, m_cardPositions.Count)
        };

        m_cardPositions[index] = cardPosition;

        // m_cards and m_cardLerps are ordered by the caller's index, which is independent of the
        // slot number.
        m_cards.Insert(a_index, a_card);

		m_cardLerps.Insert(a_index, new CardLerp
								 {
									 Card = a_card,
								 });
    }

    /// <summary>
    /// Walks back from a_index while lower slots map to the same ring position, and returns true if
    /// one does. Example: 4 positions and 8 slots give a multiplier of 0.5. Slot 3 maps to 1 and so
    /// does slot 2, so slot 3 gives true. Slot 2 gives false because slot 1 maps to 0. With at
    /// least as many positions as slots, every slot gives false.
    /// </summary>
    private bool IsVisibleIndex(int a_index, int a_positionLimit, int a_cardAmount)
    {
        float positionMultiplier = a_positionLimit / (float)a_cardAmount;
        int previousValidIndex = a_index;
        int validIndex = a_index;

        while (previousValidIndex >= 0 &&
               (int)(previousValidIndex * positionMultiplier) == (int)(a_index * positionMultiplier))
        {
            validIndex = previousValidIndex;
            previousValidIndex--;
        }
        return (validIndex != a_index);
    }

	public void RemoveLerp(Card a_card)
	{
		a_card.gameObject.SetActive(true);
        if (a_card != null)
        {
            for (int i = 0; i < m_cardPositions.Count; i++)
            {
                CardPosition cardPosition = m_cardPositions[i];
                if (cardPosition.Card == a_card)
                {
                    // Resetting to default frees the slot, and Update skips it because its card is
                    // null.
                    m_cardPositions[i] = default(CardPosition);
                    m_freeCardPositions.Enqueue(i);
                    break;
                }
            }
        }

        // Removes only the first matching lerp entry.
        for (int i = 0; i < m_cardLerps.Count; i++)
        {
            if (m_cardLerps[i].Card == a_card)
            {
                m_cardLerps.RemoveAt(i);
                break;
            }
        }
    }

    public void RemoveCard(Card a_card)
    {
        m_cards.RemoveRef(a_card);
        // Once the last card leaves, the slots and the free queue are emptied, so
        // SetOverrideLimits is needed before the next Add.
        if (m_cards.Count == 0)
        {
            m_cardPositions.Clear();
            m_freeCardPositions.Clear();
        }
    }

	void SetLerp( CardLerp a_lerp,
				  Vector3 a_torusPosition, Quaternion a_torusRotation,
				  Transform a_objectTransform, Vector3 a_objectPosition, Quaternion a_objectRotation )
	{
		// Outside the blend window time is 1, so the card sits fully on its torus pose. Inside the
		// window the normalised time is sine-eased: 0.2 s into a 0.4 s blend gives sin(π/4) ≈
		// 0.71.
		float time = 1f;
		if (a_lerp.Duration > 0f && a_lerp.Time < Time.time && a_lerp.Time + a_lerp.Duration > Time.time)
		{
			time = Mathf.Clamp01((Time.time - a_lerp.Time) / a_lerp.Duration);
			time = Mathf.Sin(time * Mathf.PI * 0.5f);
		}

		// XZ and Y use separate curves, so the vertical blend can follow a different shape.
		float positionScaleXZ = m_lerpCurveXZ.Evaluate(time);
		float positionScaleY = m_lerpCurveY.Evaluate(time);

		float x = Mathf.Lerp(a_objectPosition.x, a_torusPosition.x, positionScaleXZ);
		float y = Mathf.Lerp(a_objectPosition.y, a_torusPosition.y, positionScaleY);
		float z = Mathf.Lerp(a_objectPosition.z, a_torusPosition.z, positionScaleXZ);

		a_objectTransform.localPosition = new Vector3(x, y, z);

		float rotationScale = m_lerpRotationCurve.Evaluate(time);
		// The torus pose is applied as local position and local rotation.
		a_objectTransform.localRotation  = Quaternion.Slerp(a_objectRotation, a_torusRotation, rotationScale);
    }
}
