/*
 * Passes when a player controller exists and its weapon handedness equals the configured value.
 */
using UnityEngine;

public class ConditionPlayerHandedness : Condition
{
    [SerializeField] private Handedness m_handedness;
    
    public override bool Check()
    {
        PlayerController controller = PlayerController.Instance;
        
        if (!controller)
        {
            return false;
        }

        return m_handedness == controller.WeaponHandedness;
    }
}
