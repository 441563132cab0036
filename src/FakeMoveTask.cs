/*
 * Moves the map player counter one step at a time for m_steps steps, waiting for each
 * fuel-consumption callback before the next step, and then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

#pragma warning disable 0649

[Name("Fake Move")]
[Category("Map")]
public class FakeMoveTask : ActionTask
{
	private int m_remainingSteps;
	
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_steps = 1;
	
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_ignoreCompanion = false;
	
	protected override void OnExecute()
	{
		m_remainingSteps = m_steps.value;
		NextStep();
	}
	
	private void NextStep()
	{
		// Recursion goes through the TryConsumeFuel callback, so a zero or negative step count
		// ends at once.
		if (m_remainingSteps > 0)
		{
			m_remainingSteps -= 1;
			
			PlayerCounter counter = Map.Instance.PlayerCounter;
			counter.Step(1, false);
			counter.TryConsumeFuel(NextStep, m_ignoreCompanion);
		}
		else
		{
			EndAction();
		}
	}
	
	
    protected override string info
    {
		get
		{
			// m_ignoreCompanion set reads as not healed, unset as healed.
			return "Fake move " + m_steps + " steps. Companion will be " + (m_ignoreCompanion ? "not healed" : "healed");
		}
	}
}
