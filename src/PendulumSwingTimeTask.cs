/*
 * Adds m_amount to the current dungeon's pendulum swing time offset and ends at once; the change
 * accumulates across runs because it is stored on the dungeon.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Pendulum Swing Time Offset"), Category("Pendulum")]
public class PendulumSwingTimeTask : ActionTask
{
    [SerializeField, HideInInspector] public BBParameter<float> m_amount = 1f;

    protected override void OnExecute()
    {
        base.OnExecute();

        var dungeon = Challenge.Instance.Dungeon;
        dungeon.PendulumTimeOffset += m_amount;

        EndAction(true);
    }


    protected override string info
    {
        get
        {
            return "Offset Swing Time " + m_amount;
        }
    }
}
