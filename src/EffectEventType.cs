/// <summary>
/// Kind of effect event; Default is Unknown, kept by names lacking a start or stop suffix.
/// </summary>
public enum EffectEventType
{
	Unknown,
	Start,
	Stop,
	Default = Unknown
}
