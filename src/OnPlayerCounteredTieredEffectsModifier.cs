/*
 * Raises the determinant of the nearby TieredCombatEffects by m_deltaPerCounter each time the
 * player uses a counter. It listens for the player controller's combat-change event and moves the
 * counter subscription from the old PlayerCombat to the new one. Registration is tried in both
 * OnEnable and Start, because the player may be missing on the first try. m_eventsRegistered stops
 * the handlers from being hooked twice.
 */
using UnityEngine;

public class OnPlayerCounteredTieredEffectsModifier : TieredCombatEffectsModifier
{
    [SerializeField] int m_deltaPerCounter = 1;

    /// <summary>
    /// Also gates deregistration, so OnDisable does nothing if registration never succeeded.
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
                playerCont.OnCombatChanged += OnPlayerCombatChanged;
                // Passing the current combat as new and null as old subscribes to it right away,
                // without waiting for a change event.
                OnPlayerCombatChanged(player.PlayerController.Combat, null);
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
                playerCont.OnCombatChanged -= OnPlayerCombatChanged;
                // The reversed call unhooks the counter event from the current combat.
                OnPlayerCombatChanged(null, player.PlayerController.Combat);
            }
        }
    }

    void OnPlayerCombatChanged(PlayerCombat a_newCombat, PlayerCombat a_oldCombat)
    {
        if (a_oldCombat != null)
        {
            a_oldCombat.OnCounterUsedEvent -= OnPlayerCounterUsed;
        }
        if (a_newCombat != null)
        {
            a_newCombat.OnCounterUsedEvent += OnPlayerCounterUsed;
        }
    }

    void OnPlayerCounterUsed(PlayerCombatCounter a_counter)
    {
        if (Effects != null)
        {
            // The Determinant setter clamps the new value to the range 0 to MaxDeterminant.
            Effects.Determinant += m_deltaPerCounter;
        }
    }
}
