using NodeCanvas.Framework;

// An action task whose agent is a companion card.
public abstract class ActionTaskCompanionCard : ActionTaskCard
{
	/// <summary>
	/// Hides the base Card and yields null when the resolved card is not a CompanionCard.
	/// </summary>
	public new CompanionCard Card
	{
		get { return base.Card as CompanionCard; }
	}
}
