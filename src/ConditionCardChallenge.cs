/// <summary>
/// Runs the shared card filters on the current challenge's card. It fails when there is no
/// challenge or no card.
/// </summary>
public class ConditionCardChallenge : ConditionCard
{
	public override bool Check()
	{
		Challenge instance = Challenge.Instance;
		if (instance == null)
		{
			return false;
		}
		Card card = instance.Card;
		if (card == null)
		{
			return false;
		}
		return Check(card);
	}
}
