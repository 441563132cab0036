/*
 * Adds a blackboard-bound integer, 1 by default, to the dungeon's chance shuffle count offset, so
 * repeated runs accumulate, then ends with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Name("Card Shuffle Count Offset")]
[Category("Chance Cards")]
public class CardShuffleCountTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public BBParameter<int> m_amount = 1;

	protected override void OnExecute()
	{
		base.OnExecute();
		Challenge.Instance.Dungeon.ChanceShuffleCountOffset += m_amount;
		EndAction(true);
	}

	protected override string info
	{
		get
		{
			return "Offset Shuffle Count " + m_amount;
		}
	}
}
