namespace Fentera
{
    // Marks the card events that belong to a minigame (dice, wheel, pendulum, chance).
    public interface IMinigameEvent
    {
    }
}
