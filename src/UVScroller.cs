using UnityEngine;

/// <summary>
/// Scrolls a given material's texture.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class UVScroller : MonoBehaviour
{
	/// <summary>
	/// Reference to the material that will be scrolled.
	/// </summary>
	[SerializeField]
	private Material material;

	[SerializeField]
	private string[] m_propertyNames;
	
	public Vector2 Speed
	{
		get { return this.speed; }
		set { this.speed = value; }
	}

	private void Awake()
	{
		// An assigned material is changed directly, so every renderer sharing it scrolls too.
		// Otherwise this renderer's own material instance is used.
		if (this.material == null)
			this.material = this.GetComponent<Renderer>().material;
	}

	private void OnWillRenderObject()
	{
		// lastUpdateTime starts at zero, so the first render jumps by Time.time. Each extra camera
		// in a frame sees dt of 0.
		float dt = Time.time - this.lastUpdateTime;
		this.lastUpdateTime = Time.time;

		// All listed properties receive the offset computed from the first one.
		Vector2 textureOffset = (m_propertyNames != null && m_propertyNames.Length > 0) ? material.GetTextureOffset(m_propertyNames[0]) : material.mainTextureOffset;
		Vector2 newOffset = textureOffset + (this.speed * dt);

		// Unity seems to break on textures above a certain relative UV co-ordinate.
		Vector2 wrappedOffset = new Vector2(newOffset.x % 1.0f, newOffset.y % 1.0f);

		if (m_propertyNames == null || m_propertyNames.Length == 0)
		{
			this.material.mainTextureOffset = wrappedOffset;
		}
		else
		{
			foreach (string propertyName in m_propertyNames)
				this.material.SetTextureOffset(propertyName, wrappedOffset);
		}
	}

	private float lastUpdateTime;

	[SerializeField]
	private Vector2 speed = Vector2.zero;
}
