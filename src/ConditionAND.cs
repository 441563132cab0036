/*
 * ANDs its child conditions, stopping at the first false; an empty group is true. The group's
 * stimulus mode is Mixed if any child is Mixed, otherwise Exclusive if any child is Exclusive,
 * otherwise None.
 */
using UnityEngine;

public class ConditionAND : ConditionGroup
{
	public override Stimulus.Mode StimulusMode
	{
		get
		{
			Stimulus.Mode stimulusMode = Stimulus.Mode.None;

			foreach (Condition condition in Conditions)
			{
				switch (condition.StimulusMode)
				{
					case Stimulus.Mode.Exclusive:
						stimulusMode = Stimulus.Mode.Exclusive;
						break;
					case Stimulus.Mode.Mixed:
						return Stimulus.Mode.Mixed;
				}
			}
			return stimulusMode;
		}
	}

	public override bool Check()
	{
		bool result = true;

		foreach (Condition condition in Conditions)
		{
			result &= condition.Check();

			if (!result)
			{
				return false;
			}
		}

		return result;
	}
}
