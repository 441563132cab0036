/*
 * Adds one to the fortune wheel's backward-spin counter in Apply mode and subtracts one in Revert
 * mode, so paired Apply and Revert runs cancel out.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[System.Serializable]
[Name("Wheel of Confusion")]
[Category("Bespoke")]
public class WheelOfConfusionTask : ActionTask
{
	public enum Mode
	{
		Apply,
		Revert
	}

	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public Mode m_mode;

	protected override void OnExecute()
	{
		int backwardSpinChange;
		switch (m_mode)
		{
			case Mode.Apply: { backwardSpinChange = 1; } break;
			case Mode.Revert: { backwardSpinChange = -1; } break;
			// An unlisted mode throws rather than leaving the change unassigned.
			default: { throw new System.NotSupportedException(); }
		}

		WheelOfFortune wheel = DeckManager.Instance.WheelSpinContainer.GetComponent<WheelOfFortune>();
		wheel.SpinBackwards += backwardSpinChange;
		EndAction();
	}
}
