using UnityEngine;

/// <summary>
/// Finds the shaders that NGUI's materials use, by name.
/// </summary>
public static class NGUIShader
{
	public static Shader Find(string a_name)
	{
		// Looks the shader up through Unity by name; gives null when no shader has that name.
		return Shader.Find(a_name);
	}
}
