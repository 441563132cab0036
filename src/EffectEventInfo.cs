/*
 * Holds the parts EffectEventRegistry parses from an effect event name.
 */
using System;

public class EffectEventInfo
{
	public string Name;

	public string Tag;

	public EffectEventType Type;
}
