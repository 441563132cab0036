/*
 * Integer-output trial whose compatible outcomes must be TrialOutcomeInt.
 */
using System;

public class TrialInt : Trial<int>
{
	public override Type OutcomeType
	{
		get { return typeof(TrialOutcomeInt); }
	}
}
