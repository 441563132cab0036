/*
 * Action task that adds m_amount to the dungeon's wheel turn-duration offset, accumulating across
 * runs, then immediately ends with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Wheel Spin Turn Duration Offset")]
[Category("Wheel")]
public class WheelSpinTurnDurationTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<float> m_amount = 1;
    
    protected override void OnExecute()
    {
        base.OnExecute();

        Challenge.Instance.Dungeon.WheelTurnDurationOffset += m_amount;

        EndAction( true );
    }

    protected override string info => "Offset Spin Turn Duration " + m_amount;
}
