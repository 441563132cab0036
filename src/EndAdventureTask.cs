/*
 * Ends the adventure linked to the player's trials data and finishes only from its end callback;
 * with no adventure card it finishes at once.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("Adventure")]
[Name("End Adventure")]
public class EndAdventureTask : ActionTask
{
	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_adventure";
		}
	}

	protected override void OnExecute()
	{
		AdventureCard adventureCard = Player.Instance.TrialsData.AdventureCard;
		if (adventureCard != null)
		{
			adventureCard.Adventure.End(OnAdventureEnd);
		}
		else
		{
			OnAdventureEnd();
		}
	}

	private void OnAdventureEnd()
	{
		EndAction();
	}
}
