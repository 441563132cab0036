// A change to a float stat, put on the stat's object while the change runs (FloatStat, and ModifiableFloatStat's offset and multiplier).
public class FloatStatModification : StatModification<float>
{
}
