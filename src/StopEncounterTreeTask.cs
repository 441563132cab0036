/*
 * Sets DisableContinue on the owner when it is an EncounterTree, then ends immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Stop Encounter")]
public class StopEncounterTreeTask : ActionTask
{
	protected override void OnExecute()
	{
		EncounterTree tree = ownerSystem as EncounterTree;
		if (tree != null)
		{
			tree.DisableContinue = true;
		}

		EndAction();
	}
}
