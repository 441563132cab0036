/*
 * Generic trial that holds a typed output, reports its type, and hands the output to outcomes as
 * their input.
 */
using UnityEngine;

public abstract class Trial<T> : Trial
{
	private T m_output;

	public override System.Type OutputType
	{
		get { return typeof(T); }
	}

	public T Output
	{
		get { return m_output; }
		set { m_output = value; }
	}

	protected override void ApplyOutcomeInput(TrialOutcome a_outcome)
	{
		// Outcomes with a different input type are skipped silently, without throwing.
		TrialOutcome<T> outcome = a_outcome as TrialOutcome<T>;

		if (outcome != null)
		{
			outcome.Input = Output;
		}
	}
}
