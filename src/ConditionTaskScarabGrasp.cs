/*
 * Passes when the player's poisoned state, meaning a nonzero poison value, differs from the stored
 * applied flag.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Category( "Bespoke" )]
[Name( "Scarab Grasp" )]
public class ConditionTaskScarabGrasp : ConditionTask
{
    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<bool> m_applied;

    protected override bool OnCheck()
    {
        bool applied = !( Player.Instance.Poison.Get() == 0 );

        return applied != m_applied.value;
    }
}
