// Anything that owns conditions (an event listener, a selectable group, a voice group).
public interface IConditionOwner
{
}
