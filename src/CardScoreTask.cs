/*
 * Overwrites the current encounter card's modified score with a fixed configured value, then ends;
 * the node summary shows that value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Card Score")]
[Category("Card")]
public class CardScoreTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public int m_newScore;

	public int NewScore
	{
		get { return m_newScore; }
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		Encounter.Instance.Card.CardData.ModifiedScoreValue = m_newScore;
		EndAction();
	}

	protected override string info
	{
		get
		{
			return "Set Encounter Card Score to " + m_newScore;
		}
	}
}
