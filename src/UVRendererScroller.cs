/*
 * Scrolls texture offsets on the renderer's material just before each render, by speed times the
 * time since the last render. With m_propertyNames set, the first name's offset is read and the
 * result goes to every listed property; otherwise the main texture offset is used.
 */
using UnityEngine;

/// <summary>
/// Scrolls the attached renderer's texture.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class UVRendererScroller : MonoBehaviour
{
	[SerializeField]
	private string[] m_propertyNames;
	private Renderer m_renderer;

	public Vector2 Speed
	{
		get { return this.speed; }
		set { this.speed = value; }
	}

	private void Awake()
	{
		if (this.m_renderer == null)
			this.m_renderer = this.GetComponent<Renderer>();
	}

	private void OnWillRenderObject()
	{
		// lastUpdateTime starts at zero, so the first step covers all of Time.time since startup.
		float dt = Time.time - this.lastUpdateTime;
		this.lastUpdateTime = Time.time;

		Vector2 textureOffset = (m_propertyNames != null && m_propertyNames.Length > 0) ? this.m_renderer.material.GetTextureOffset(m_propertyNames[0]) : this.m_renderer.material.mainTextureOffset;
		Vector2 newOffset = textureOffset + (this.speed * dt);

		// Unity seems to break on textures above a certain relative UV co-ordinate.
		Vector2 wrappedOffset = new Vector2(newOffset.x % 1.0f, newOffset.y % 1.0f);

		if (m_propertyNames == null || m_propertyNames.Length == 0)
		{
			this.m_renderer.material.mainTextureOffset = wrappedOffset;
		}
		else
		{
			foreach (string propertyName in m_propertyNames)
				this.m_renderer.material.SetTextureOffset(propertyName, wrappedOffset);
		}
	}

	private float lastUpdateTime;

	[SerializeField]
	private Vector2 speed = Vector2.zero;
}
