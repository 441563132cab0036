using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Gives the player nudges for the wheel of fortune (the wheel on the deck manager's wheel spin container):
// after a spin the wheel spin task offers a nudge while any are left.
[Category("Wheel")]
[Name("Add Wheel Nudge")]
public class AddWheelNudgeTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_amount = new BBParameter<int>(1);

    protected override string info
    {
        get { return "Add " + m_amount + " Wheel Nudge(s)"; }
    }

    protected override void OnExecute()
    {
        // Needs DeckManager's wheel spin container. A container without a WheelOfFortune is
        // skipped. A negative amount takes nudges away.
        WheelOfFortune wheel = DeckManager.Instance.WheelSpinContainer.GetComponent<WheelOfFortune>();
        if (wheel != null)
        {
            wheel.NudgesLeft += m_amount.value;
        }
        EndAction();
    }
}
