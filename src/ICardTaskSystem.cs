// A task system that belongs to a card (an event listener, a meta modifier, an encounter, a fortune):
// CardProcessor.GetOwnerCard answers its card.
public interface ICardTaskSystem
{
	Card Card { get; }
}
