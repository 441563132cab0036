/*
 * Resets the tiered effects' Determinant when the player bashes an AI-controlled target, either on
 * every bash or only once the Determinant has reached the bash maximum. It follows the player's
 * current PlayerCombat by listening to the controller's OnCombatChanged and moving its bash
 * handler from the old combat object to the new one. The m_eventsRegistered flag lets OnEnable and
 * Start both try to register without adding the handlers twice.
 */
using UnityEngine;

public class OnPlayerBashedTieredEffectsModifier : TieredCombatEffectsModifier {

	private enum Condition {
		OnAnyBash,
		OnChargedBash,
	}
	[SerializeField] private bool m_reset = true;
	[SerializeField] private Condition m_resetCondition = 0;
	private bool m_eventsRegistered = false;

	private void OnEnable() {
		RegisterEventListeners();
	}

	private void OnDisable() {
		DeregisterEventListeners();
	}

	protected override void Start() {
		base.Start();
		// Retries registration in case Player.Instance or its controller was null during OnEnable;
		// if already registered, this does nothing.
		RegisterEventListeners();
	}

	private void RegisterEventListeners() {
		if ( !m_eventsRegistered ) {
			Player player = Player.Instance;
			if ( player != null && player.PlayerController != null ) {
				m_eventsRegistered = true;

				PlayerController controller = player.PlayerController;
				controller.OnCombatChanged += OnPlayerCombatChanged;

				// Hooks the bash event on the combat object that already exists, since the change
				// handler otherwise runs only on a later change.
				OnPlayerCombatChanged( player.PlayerController.Combat, null );
			}
		}
	}

	private void DeregisterEventListeners() {
		if ( m_eventsRegistered ) {
			Player player = Player.Instance;
			if ( player != null && player.PlayerController != null ) {
				m_eventsRegistered = false;

				PlayerController controller = player.PlayerController;
				controller.OnCombatChanged -= OnPlayerCombatChanged;

				// Passing the current combat as the old one unhooks its bash handler.
				OnPlayerCombatChanged( null, player.PlayerController.Combat );
			}
		}
	}

	private void OnPlayerCombatChanged( PlayerCombat a_newCombat, PlayerCombat a_oldCombat ) {
		if ( a_oldCombat != null ) {
			a_oldCombat.OnBashEvent -= OnPlayerBash;
		}
		if ( a_newCombat != null ) {
			a_newCombat.OnBashEvent += OnPlayerBash;
		}
	}

	private void OnPlayerBash( PlayerCombatAttack a_attack, Targetable a_target, bool a_targetBlocked, bool a_isCharged ) {
		// Bashes on targets without an AIController, or with m_reset off, leave the Determinant
		// unchanged.
		if ( Effects == null || a_target == null || a_target.AIController == null || !m_reset ) {
			return;
		}

		switch ( m_resetCondition ) {
			case Condition.OnAnyBash:
				Effects.Determinant = 0;
				break;
			case Condition.OnChargedBash:
				if ( Effects.Determinant >= a_attack.Controller.CalculateBashMaxDeterminant( Effects.MaxDeterminant ) ) {
					Effects.Determinant = 0;
				}
				break;
		}
	}

}
