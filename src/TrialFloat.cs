/*
 * Float-output trial whose compatible outcomes must be TrialOutcomeFloat.
 */
using System;

public class TrialFloat : Trial<float>
{
	public override Type OutcomeType
	{
		get { return typeof(TrialOutcomeFloat); }
	}
}
