/*
 * Adds m_amount to the current dungeon's pendulum difficulty offset and ends at once; the offset
 * lives on the dungeon, so repeated runs accumulate and negative amounts lower it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Pendulum Swing Difficulty Offset"), Category("Pendulum")]
public class PendulumSwingDifficultyTask : ActionTask
{
    [SerializeField, HideInInspector] public BBParameter<int> m_amount = 1;

    protected override void OnExecute()
    {
        base.OnExecute();

        var dungeon = Challenge.Instance.Dungeon;
        dungeon.PendulumDifficultyOffset += m_amount;

        EndAction(true);
    }

    protected override string info
    {
        get
        {
            return "Offset Swing Difficulty " + m_amount;
        }
    }
}
