/*
 * Unlocks the UI selection group for the configured category and ends at once, without waiting for
 * anything.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class UnblockSelectionTask : ActionTask
{
	public UnblockSelectionTask()
	{
	}

	protected override string info
	{
		get
		{
			return "Unblock selection for " + this.m_category;
		}
	}

	protected override void OnExecute()
	{
		UISelection.UnlockGroupByCategory(this.m_category);
		base.EndAction();
	}

	public SelectionCategory m_category;
}
