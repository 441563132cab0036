/*
 * A particle card container for a deal sequence. It starts a sized swarm sound when a challenge
 * card arrives and no swarm sound is running, picks cards to play looping sounds, and tweens an
 * orbit force from its start to its end position. TotalCards should be set before cards arrive,
 * because it chooses the sound size and the number of looping cards. AddLoops uses the trigger
 * count chosen when the swarm sound last started. Every audio event name is built from
 * m_soundPrefix plus a suffix.
 */
using UnityEngine;

public class DealSequenceCardContainerController : CardParticleContainerController
{
    [SerializeField] Fentera.Particles.Forces.CardParticleOrbitForce m_orbitForce = null;
	[SerializeField] Transform m_orbitEndPosition = null;
    [SerializeField] float m_orbitMoveDuration = 1f;

    [Header("Audio")]
    [SerializeField] string m_soundPrefix = "swarm";
    /// <summary>
    /// Up to m_smallSize cards uses the small sound, up to m_mediumSize - 1 the medium one, and
    /// anything larger the large one. Each size has its own count of looping cards.
    /// </summary>
    [SerializeField] int m_smallSize = 10;
    [SerializeField] int m_smallSizeTriggers = 3;
    [SerializeField] int m_mediumSize = 25;
    [SerializeField] int m_mediumSizeTriggers = 5;
    [SerializeField] int m_largeSizeTriggers = 8;

    Vector3 m_orbitStartPosition;
    /// <summary>
    /// Cards that AddLoops chose to play looping sounds. OnCardRemoved stops each one's loop as it
    /// leaves.
    /// </summary>
    System.Collections.Generic.List<Card> m_audioTriggerCards = new System.Collections.Generic.List<Card>();
    int m_totalCards;
    string m_swarmAudio;
    int m_numAudioTriggers;
    /// <summary>
    /// True from StartSwarmAudio until StopSwarmAudio.
    /// </summary>
    bool m_swarmAudioAdded;

    public int TotalCards {
        get { return m_totalCards; }
        set { m_totalCards = value; }
    }

    public Fentera.Particles.Forces.CardParticleOrbitForce OrbitForce
    {
        get { return m_orbitForce; }
    }

    public GoTween AnimateToEnd()
    {
        // Resets the orbit force to the start position recorded in Awake, so each call animates
        // the full path again.
        m_orbitForce.transform.localPosition = m_orbitStartPosition;
        return Go.to(m_orbitForce.transform,
                     m_orbitMoveDuration,
                     new GoTweenConfig().localPosition(m_orbitEndPosition.localPosition));
    }

    void StartSwarmAudio(Card a_card)
    {
        // With the defaults of 10 and 25: 10 cards gives small with 3 triggers, 11 to 24 cards
        // gives med with 5, and 25 or more gives large with 8.
        if (m_totalCards <= m_smallSize)
        {
            m_numAudioTriggers  = m_smallSizeTriggers;
            m_swarmAudio        = "small";
        }
        else if (m_totalCards > m_smallSize && m_totalCards < m_mediumSize)
        {
            m_numAudioTriggers  = m_mediumSizeTriggers;
            m_swarmAudio        = "med";
        }
        else
        {
            m_numAudioTriggers  = m_largeSizeTriggers;
            m_swarmAudio        = "large";
        }
        // With the default prefix this gives names such as "swarm_med_start".
        a_card.TriggerEffect(m_soundPrefix + "_" + m_swarmAudio + "_start");
        m_swarmAudioAdded = true;
    }

    void StopSwarmAudio(Card a_card)
    {
        // Uses the size chosen at the last start. Clearing the flag lets the next arriving
        // challenge card start the sound again.
        a_card.TriggerEffect(m_soundPrefix + "_" + m_swarmAudio + "_stop");
        m_swarmAudioAdded = false;
    }

    public void AddLoops()
    {
        // With fewer cards than triggers, every card loops. Otherwise random draws are retried
        // until an unused card turns up, giving m_numAudioTriggers distinct cards, e.g. 5 of 20.
        if (Cards.Count < m_numAudioTriggers)
        {
            m_audioTriggerCards = new System.Collections.Generic.List<Card>(Cards);
        }
        else
        {
            m_audioTriggerCards = new System.Collections.Generic.List<Card>();
            for (int i = 0; i < m_numAudioTriggers; ++i)
            {
                Card randomCard = null;
                while(randomCard == null)
                {
                    Card newCard = Cards[UnityEngine.Random.Range(0, Cards.Count)];
                    if (!m_audioTriggerCards.Contains(newCard))
                    {
                        randomCard = newCard;
                    }
                }
                m_audioTriggerCards.Add(randomCard);
            }
        }

        for (int i = 0; i < m_audioTriggerCards.Count; ++i)
        {
            m_audioTriggerCards[i].TriggerEffect(m_soundPrefix + "_loop_start");
        }
    }

    protected override void Awake()
    {
        // Captures the orbit start position before base.Awake runs.
        m_orbitStartPosition = m_orbitForce.transform.localPosition;
        base.Awake();
    }

    protected override void HandleCardTransitionIn(Card a_card)
    {
        // A card arriving by transition is added first if it is not already held.
        if (!Cards.Contains(a_card))
        {
            Add(a_card);
        }

        base.HandleCardTransitionIn(a_card);
    }

    protected override void OnCardAdded(ref Fentera.Particles.CardParticle a_particle, Card a_card)
    {
        // The particle starts at the card's current world pose.
        a_particle.Position = a_card.transform.position;
        a_particle.Rotation = a_card.transform.rotation;

        if (a_card is ChallengeCard)
        {
            if (!this.m_swarmAudioAdded)
            {
                StartSwarmAudio(a_card);
            }
        }

        base.OnCardAdded(ref a_particle, a_card);
    }

    protected override void OnCardRemoved(Card a_card)
    {
        // Any challenge card leaving stops the swarm sound. A looping card also gets its loop
        // stopped and is dropped from the trigger list.
        if (a_card is ChallengeCard)
        {
            StopSwarmAudio(a_card);
        }

        if (m_audioTriggerCards.Contains(a_card))
        {
            a_card.TriggerEffect(m_soundPrefix + "_loop_stop");
            m_audioTriggerCards.RemoveRef(a_card);
        }
        base.OnCardRemoved(a_card);
    }
}
