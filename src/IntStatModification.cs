// A change to an int stat, put on the stat's object while the change runs (IntStat).
public class IntStatModification : StatModification<int>
{
}
