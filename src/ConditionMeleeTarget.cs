/*
 * Passes when the player's next attack would find a target in the direction of move input. It
 * fails when the context is not a PlayerController.
 */
using UnityEngine;

public class ConditionMeleeTarget : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    
    public override bool Check()
    {
        PlayerController player = BehaviourUtils.GetContextController(this, m_context) as PlayerController;

        if (ReferenceEquals(player, null))
        {
            return false;
        }

        Vector2 axis = Fentera.InputManager.Instance.GetRelativeAxis(InputAxis.Move);
        Vector3 direction = new Vector3(axis.x, 0.0f, axis.y).normalized;
        
        float angle = 0.0f;

        // With no move input, the search falls back to this object's forward direction and widens
        // the angle by 360 degrees: an attack angle of 60 becomes 420.
        if (direction.magnitude == 0.0f)
        {
            direction = transform.forward;
            angle = 360.0f;
        }

        PlayerCombatAttack attack = player.Combat.GetNextAttack();
        Targetable potentialTarget = TargetUtils.FindTarget(
            player.Targetable, direction, attack.Range, attack.Angle + angle, false);

        return (potentialTarget != null);
    }
}
