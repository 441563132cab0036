/*
 * Adds a blackboard-bound float, 1.0 by default, to the dungeon's chance shuffle speed offset, so
 * repeated runs accumulate, then ends with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Name("Card Shuffle Speed Offset")]
[Category("Chance Cards")]
public class CardShuffleSpeedTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public BBParameter<float> m_amount = 1.0f;

	protected override void OnExecute()
	{
		base.OnExecute();
		Challenge.Instance.Dungeon.ChanceShuffleSpeedOffset += m_amount;
		EndAction(true);
	}

	protected override string info
	{
		get
		{
			return "Offset Shuffle Speed " + m_amount;
		}
	}
}
