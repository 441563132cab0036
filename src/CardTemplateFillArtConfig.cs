/*
 * Tints an NGUI texture with the serialized colour and writes the fill top and bottom values to
 * its draw call's dynamic material; subclasses may override how the colour is set.
 */
using UnityEngine;

public class CardTemplateFillArtConfig : MonoBehaviour
{
	[SerializeField]
	protected Color m_colour;

	[SerializeField]
	private float m_fillTop;

	[SerializeField]
	private float m_fillBottom;

	public void Apply(UITexture a_texture)
	{
		ApplyColour(a_texture);
		a_texture.drawCall.dynamicMaterial.SetFloat("_FillTop", m_fillTop);
		a_texture.drawCall.dynamicMaterial.SetFloat("_FillBottom", m_fillBottom);
	}

	public virtual void ApplyColour(UITexture a_texture)
	{
		a_texture.color = m_colour;
	}
}
