using UnityEngine;

/// <summary>
/// A marker that a controller carries over its head (an enemy's attack warning, a boss or companion marker):
/// it can be hidden, and coloured (for colour-blind players).
/// </summary>
public class Indicator : MonoBehaviour
{
	public bool Visible
	{
		set
		{
			// Includes inactive children, so hidden parts follow too.
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = value;
			}
		}
	}

	public Color Color
	{
		set
		{
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
			{
				// Uses material, which makes a copy for each renderer, so shared materials
				// elsewhere keep their colour.
				renderer.material.color = value;
			}
		}
	}
}
