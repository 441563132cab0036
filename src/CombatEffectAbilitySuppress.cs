/*
 * Keeps a player's weapon or artifact Ability suppressed while the effect is applied. Apply
 * subscribes a handler to the target's PlayerController.OnLateUpdate, and the handler calls
 * Suppress on every late update. Revert unsubscribes the same handler, so suppression lasts until
 * Revert runs.
 */
using UnityEngine;

public class CombatEffectAbilitySuppress : CombatEffect
{
    #region Editor
    [SerializeField] private AbilitySource m_ability;
    #endregion

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                controller.OnLateUpdate += OnControllerLateUpdate;
            }
        }
    }
    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                // Removing the same instance method matches the delegate added in Apply. Applying
                // twice without a Revert leaves two subscriptions.
                controller.OnLateUpdate -= OnControllerLateUpdate;
            }
        }
    }

    private void OnControllerLateUpdate(Controller a_controller)
    {
        // The handler is only subscribed on PlayerControllers, so this cast is expected to
        // succeed. The ability is resolved on each update, so equipment changes are followed.
        PlayerController controller = a_controller as PlayerController;
        Ability ability = null;
        switch (m_ability)
        {
            case AbilitySource.Weapon:
                ability = controller.Inventory.Weapon.GetComponent<Ability>();
                break;
            case AbilitySource.Artifact:
                if (controller.Inventory.Artifact != null)
                {
                    ability = controller.Inventory.Artifact.GetComponent<Ability>();
                }
                break;
            default:
                throw new System.NotSupportedException();
        }
        if (ability != null)
        {
            ability.Suppress();
        }
    }

    public override string ToString()
    {
        return "Suppresses " + m_ability + " Ability";
    }
}
