/*
 * Blocks UI selection for the configured category, then ends the action immediately.
 */
using NodeCanvas.Framework;

public class BlockSelectionTask : ActionTask
{
	public SelectionCategory m_category;

	protected override string info
	{
		get { return "Block selection for " + m_category; }
	}

	protected override void OnExecute()
	{
		UISelection.BlockSelectionByCategory(m_category);
		EndAction();
	}
}
