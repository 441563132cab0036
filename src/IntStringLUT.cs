using System.Collections.Generic;

// The strings of whole numbers, made once each and kept, so that labels updated every frame make no garbage.
public static class IntStringLUT
{
	private static readonly Dictionary<int, string> s_strings = new Dictionary<int, string>();

	public static string GetString(int a_value)
	{
		string result;
		// Every distinct value stays cached for as long as the static lives.
		if (!s_strings.TryGetValue(a_value, out result))
		{
			result = a_value.ToString();
			s_strings.Add(a_value, result);
		}
		return result;
	}
}
