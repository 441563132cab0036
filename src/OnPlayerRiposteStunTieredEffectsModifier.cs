/*
 * Adds m_deltaPerRiposteStun to the determinant of the owning TieredCombatEffects whenever the
 * player controller reports a riposte stun. Subscription is attempted in OnEnable and again in
 * Start, m_eventsRegistered stops a double hook, and OnDisable removes it.
 */
using UnityEngine;

public class OnPlayerRiposteStunTieredEffectsModifier : TieredCombatEffectsModifier
{
    [SerializeField] int m_deltaPerRiposteStun = 1;

    /// <summary>
    /// Becomes true only once the handler is attached, which lets Start retry after a failed
    /// OnEnable.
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
                playerCont.OnRiposteStun += OnRiposteStun;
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
                // Skipped if the player or its controller no longer exists, and the flag then
                // stays true.
                playerCont.OnRiposteStun -= OnRiposteStun;
            }
        }
    }

    void OnRiposteStun(Targetable a_target)
    {
        if (Effects != null)
        {
            // Ignored until the base Start has found Effects; the Determinant setter clamps the
            // result.
            Effects.Determinant += m_deltaPerRiposteStun;
        }
    }
}
