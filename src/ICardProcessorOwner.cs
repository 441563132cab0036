// Anything that runs a CardProcessor of its own (the card manager, an encounter, an event listener, a spice).
public interface ICardProcessorOwner
{
    CardProcessor CardProcessor { get; }
}
