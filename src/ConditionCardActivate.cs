/// <summary>
/// Runs the shared card filters on the currently activated card, failing when none is set.
/// </summary>
public class ConditionCardActivate : ConditionCard
{
	public override bool Check()
	{
		Card activatedCard = Card.ActivatedCard;
		if (activatedCard == null)
		{
			return false;
		}
		return Check(activatedCard);
	}
}
