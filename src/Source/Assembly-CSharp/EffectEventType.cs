public enum EffectEventType
{
	Unknown,
	Start,
	Stop
}
