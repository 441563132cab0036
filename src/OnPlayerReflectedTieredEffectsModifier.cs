/*
 * Adds m_deltaPerReflection to the determinant of the owning TieredCombatEffects each time the
 * player controller reports a reflection. Hooking is tried in both OnEnable and Start,
 * m_eventsRegistered keeps it from happening twice, and OnDisable unhooks it.
 */
using UnityEngine;

public class OnPlayerReflectedTieredEffectsModifier : TieredCombatEffectsModifier
{
    [SerializeField] int m_deltaPerReflection = 1;

    /// <summary>
    /// Set only after a successful subscription; it also decides whether OnDisable has anything to
    /// remove.
    /// </summary>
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
            if (player != null && player.PlayerController != null)
            {
                m_eventsRegistered = true;
                PlayerController playerCont = player.PlayerController;
                playerCont.OnReflected += OnPlayerReflected;
            }
        }
    }

    void DeregisterEventListeners()
    {
        if (m_eventsRegistered)
        {
            Player player = Player.Instance;
            if (player != null && player.PlayerController != null)
            {
                m_eventsRegistered = false;
                PlayerController playerCont = player.PlayerController;
                // Runs only when the player and its controller still exist; otherwise the handler
                // stays attached.
                playerCont.OnReflected -= OnPlayerReflected;
            }
        }
    }

    void OnPlayerReflected(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (Effects != null)
        {
            // Effects stays null until the base Start runs, so reflections that arrive earlier are
            // dropped. The setter clamps the sum.
            Effects.Determinant += m_deltaPerReflection;
        }
    }
}
