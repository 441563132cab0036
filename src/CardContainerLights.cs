/*
 * Fades a set of lights on when the sibling CardContainer goes from empty to holding cards, and
 * off when it empties or is disabled. Container events and a per-frame count check in Update both
 * feed the same two handlers. Those handlers compare against m_previousCardCount, so each
 * transition starts its tweens once. Each light's scene intensity is the fade-in target, while
 * fading out uses one shared zero-intensity tween, and any running tween on a light is destroyed
 * before a new one starts.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardContainerLights : MonoBehaviour
{
    [SerializeField]
    private Light[] m_lights = null;

    [SerializeField]
    private float m_duration = 0.3f;

    [SerializeField]
    private GoEaseType m_easeType = GoEaseType.QuadIn;

    private CardContainer m_cardContainer;
    private int m_previousCardCount = 0;
    private GoTweenConfig[] m_cachedOnTweens = null;
    private GoTween[] m_currentTweens = null;
    private float[] m_cachedIntensities = null;
    /// <summary>
    /// When true, the container is treated as holding zero cards; it is set through
    /// OnDisableCardsEvent.
    /// </summary>
    private bool m_disabled = false;

    private void Awake()
    {
        m_cardContainer = GetComponent<CardContainer>();
        m_previousCardCount = m_cardContainer.Cards.Count;

        m_cardContainer.CardArrivedEvent += OnCardArrivedEvent;
        m_cardContainer.CardRemovedEvent += OnCardRemovedEvent;
        m_cardContainer.OnDisableCardsEvent += OnDisableCardsEvent;

        // Intensities are read here, before Start can zero them, so the fade-in target is the
        // value set in the scene.
        m_cachedIntensities = new float[m_lights.Length];
        for (int i = 0; i < m_lights.Length; ++i)
        {
            m_cachedIntensities[i] = m_lights[i].intensity;
        }
    }

    private void Start()
    {
        for (int i = 0; i < m_lights.Length; ++i)
        {
            // Lights begin dark only if the container was empty at Awake; otherwise they keep
            // their scene intensity.
            if (m_previousCardCount == 0)
            {
                m_lights[i].intensity = 0;
                m_lights[i].enabled = false;
            }
        }
    }

    private void OnDisableCardsEvent( bool a_tf )
    {
        m_disabled = a_tf;
        if ( m_disabled )
        {
            OnCardRemovedEvent( null );
        }
        else
        {
            OnCardArrivedEvent( null );
        }
    }


    private void Update()
    {
        // Catches count changes that arrive without events; because the handlers update
        // m_previousCardCount, this reacts once per change.
        int cardCount = m_disabled ? 0 : m_cardContainer.Cards.Count;
        if ( cardCount != m_previousCardCount )
        {
            if ( cardCount > 0 )
            {
                OnCardArrivedEvent( null );
            }
            else
            {
                OnCardRemovedEvent( null );
            }
        }
    }

    private void CacheTweens()
    {
        m_cachedOnTweens = new GoTweenConfig[m_lights.Length];
        for (int i = 0; i < m_lights.Length; ++i)
        {
            // These are built lazily on the first arrival, after Awake has cached the intensities
            // they target.
            m_cachedOnTweens[i] = new GoTweenConfig().addTweenProperty(new LightIntensityPropertyTween(m_cachedIntensities[i])).setEaseType(m_easeType);
        }
    }

    private static readonly LightIntensityPropertyTween _tweenToOff = new LightIntensityPropertyTween(0f, false);

    private void OnCardRemovedEvent(Card a_card)
    {
        var wasZero = m_previousCardCount == 0;
        var cardCount = m_disabled ? 0 : m_cardContainer.Cards.Count;

        // Only the non-empty to empty transition fades out: going from 3 cards to 2 just records
        // 2, while going from 1 to 0 starts the fades.
        if ( !wasZero && cardCount == 0 )
        {
            // Tween light out
            if ( m_currentTweens == null )
            {
                m_currentTweens = new GoTween[m_lights.Length];
            }

            for (int i = 0; i < m_lights.Length; ++i)
            {
                var tween = m_currentTweens[i];
                if (tween != null)
                {
                    tween.destroy();
                }

                m_currentTweens[i] = Go.to(m_lights[i], m_duration, new GoTweenConfig().addTweenProperty(_tweenToOff));
            }
        }

        m_previousCardCount = cardCount;
    }

    private void OnCardArrivedEvent(Card a_card)
    {
        if (m_cachedOnTweens == null)
        {
            CacheTweens();
        }

        var wasZero = m_previousCardCount == 0;

        // Fades in only when coming from zero, so a second arriving card does not restart the
        // tweens.
        if ( wasZero == true )
        {
            // tween lights on
            if ( m_currentTweens == null )
            {
                m_currentTweens = new GoTween[m_lights.Length];
            }

            for (int i = 0; i < m_lights.Length; ++i)
            {
                var tween = m_currentTweens[i];
                if ( tween != null )
                {
                    tween.destroy();
                }

                m_currentTweens[i] = Go.to(m_lights[i], m_duration, m_cachedOnTweens[i]);
            }
        }

        // Records zero while disabled, so re-enabling is treated as arriving from empty.
        m_previousCardCount = m_disabled ? 0 : m_cardContainer.Cards.Count;
    }
}
