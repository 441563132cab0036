/*
 * Parses effect event names into EffectEventInfo and caches each result by its full name, so every
 * name is parsed only once.
 */
using System;
using System.Collections.Generic;

public static class EffectEventRegistry
{
	public static EffectEventInfo Get(string a_effectEventName)
	{
		EffectEventInfo effectEventInfo;
		if (!EffectEventRegistry.m_effectEventInfoByName.TryGetValue(a_effectEventName, out effectEventInfo))
		{
			// Drops the first seven characters, whatever they are. For example, a 7-character
			// prefix followed by "hit_start" gives Name "hit_start", Tag "hit" and Type Start; a
			// name without either suffix keeps Unknown and its Tag equals its Name.
			string text = a_effectEventName.Remove(0, 7);
			effectEventInfo = new EffectEventInfo();
			effectEventInfo.Name = text;
			if (text.EndsWith("_start"))
			{
				text = text.Remove(text.Length - 6, 6);
				effectEventInfo.Type = EffectEventType.Start;
			}
			else if (text.EndsWith("_stop"))
			{
				text = text.Remove(text.Length - 5, 5);
				effectEventInfo.Type = EffectEventType.Stop;
			}
			effectEventInfo.Tag = text;
			EffectEventRegistry.m_effectEventInfoByName.Add(a_effectEventName, effectEventInfo);
		}
		return effectEventInfo;
	}

	private static Dictionary<string, EffectEventInfo> m_effectEventInfoByName = new Dictionary<string, EffectEventInfo>();
}
