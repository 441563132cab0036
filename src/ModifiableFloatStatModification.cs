// A change to a ModifiableFloat stat, put on the stat's object while the change runs (ModifiableFloatStat).
public class ModifiableFloatStatModification : StatModification<ModifiableFloat>
{
}
