// Anything an encounter can be run from (an encounter card, a trial card, an adventure).
public interface IEncounterSource
{
}
