// Marks the tasks that move the player on to somewhere else (the next dungeon level, the end of the challenge):
// an encounter card that has one is a transition card.
public interface ITransitionCardTask
{
}
