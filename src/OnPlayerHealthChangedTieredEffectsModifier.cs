/*
 * Raises the tier determinant as the player loses health, weighting each lost point by
 * m_deltaForHealthLoss evaluated at that health value. It subscribes to the player Destroyable's
 * health-change event in OnEnable or Start and unsubscribes in OnDisable. Health gains are
 * ignored.
 */
using UnityEngine;

public class OnPlayerHealthChangedTieredEffectsModifier : TieredCombatEffectsModifier
{
    /// <summary>
    /// The curve is keyed by absolute health value, not by fraction; the default runs from 1 at
    /// health 0 down to 0 at health 1.
    /// </summary>
    [SerializeField] AnimationCurve m_deltaForHealthLoss = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);

    bool m_eventsRegistered = false;

    //------------------------------------------------------------------------//

    void OnEnable()
    {
        RegisterEventListeners();
    }

    void OnDisable()
    {
        DeregisterEventListeners();
    }

    protected override void Start()
    {
        base.Start();
        RegisterEventListeners();
    }

    void RegisterEventListeners()
    {
        if (!m_eventsRegistered)
        {
            Player player = Player.Instance;
            if (player != null && player.Destroyable != null)
            {
                m_eventsRegistered = true;
                Destroyable playerHealth = player.Destroyable;
                playerHealth.OnHealthChanged += OnPlayerHealthChanged;
            }
        }
    }

    void DeregisterEventListeners()
    {
        if (m_eventsRegistered)
        {
            Player player = Player.Instance;
            if (player != null && player.Destroyable != null)
            {
                m_eventsRegistered = false;
                Destroyable playerHealth = player.Destroyable;
                playerHealth.OnHealthChanged -= OnPlayerHealthChanged;
            }
        }
    }

    void OnPlayerHealthChanged(Destroyable a_destroyable, float a_delta)
    {
        if (Effects != null && a_delta < 0.0f)
        {
            // We loop through the health lost instead of jus taking the amount lost,
            // so that animation curves are more accurate to effects per health
            int currentHealth = (int)a_destroyable.CurrentHealth;
            // Health before the change; since a_delta is negative here, subtracting it adds the
            // lost amount back. Both values are truncated to whole points.
            int healthBefore = (int)(a_destroyable.CurrentHealth - a_delta);
            // Each whole point crossed is evaluated once. Health 10 dropping by 3 evaluates the
            // curve at 9, 8 and 7. Health 9.5 dropping to 9.2 truncates both values to 9, so
            // nothing is added.
            for (int i = healthBefore - 1; i >= currentHealth; --i)
            {
                Effects.Determinant += m_deltaForHealthLoss.Evaluate(i);
            }
        }
    }
}
