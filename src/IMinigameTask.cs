// Marks the tasks that run a minigame (dice roll, wheel spin, pendulum, chance card).
public interface IMinigameTask
{
}
