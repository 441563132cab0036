/// <summary>
/// Runs the shared card filters on the current encounter's card. It fails when there is no
/// encounter or no card.
/// </summary>
public class ConditionCardEncounter : ConditionCard
{
	public override bool Check()
	{
		Encounter instance = Encounter.Instance;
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
