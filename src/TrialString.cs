/*
 * String-output trial whose compatible outcomes must be TrialOutcomeString.
 */
using System;

public class TrialString : Trial<string>
{
	public override Type OutcomeType
	{
		get { return typeof(TrialOutcomeString); }
	}
}
