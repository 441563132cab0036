/*
 * Fades a UITexture's colour toward a target colour frame by frame. SetColour picks the target,
 * and ApplyColour, called once per frame, moves the colour toward it.
 */
using UnityEngine;

public class MultiColourCardTemplateFillArtConfig : CardTemplateFillArtConfig
{
	private Color m_targetColour;

	private float m_time;

	[SerializeField]
	private float m_lerpTime = 1f;

	private void Awake()
	{
		m_targetColour = m_colour;
	}

	public void ResetColour()
	{
		SetColour(m_colour);
	}

	public void SetColour(Color a_colour)
	{
		if (m_targetColour != a_colour)
		{
			m_time = 0f;
			m_targetColour = a_colour;
		}
	}

	public bool IsLerping(UITexture a_texture)
	{
		return a_texture.color != m_targetColour;
	}

	public override void ApplyColour(UITexture a_texture)
	{
		if (a_texture.color != m_targetColour)
		{
			m_time += Time.deltaTime;
			// The blend factor is elapsed time divided by m_lerpTime. Color.Lerp clamps it at 1,
			// so the texture reaches the target exactly after m_lerpTime seconds.
			a_texture.color = Color.Lerp(a_texture.color, m_targetColour, m_time / m_lerpTime);
		}
	}
}
