using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Category("Spice")]
[Name("Spice Secondary Action")]
public class SpiceSecondaryActionTask : BaseSpiceTask
{
	// =================================================================================================================
	// O V E R R I D E   M E T H O D S

	protected override string info
	{
		get
		{
			return string.Format("Execute secondary action on {0}", agentInfo);
		}
	}

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;

		if (spice != null)
		{
			// OnComplete is passed as the finish callback, so the action ends only when the spice
			// reports the secondary action done.
			spice.ExecuteSecondaryAction(OnComplete);
		}
		else
		{
			// With no spice, there is nothing to wait for and the action ends at once.
			OnComplete();
		}
	}

	// =================================================================================================================
	// P R I V A T E   M E T H O D S

	private void OnComplete()
	{
		EndAction();
	}
}
