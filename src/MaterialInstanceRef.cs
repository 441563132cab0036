using UnityEngine;

// The renderer's own copy of its material, for tweens and effects to change without touching the shared one.
[RequireComponent(typeof(Renderer))]
public class MaterialInstanceRef : MonoBehaviour
{
	private Material m_materialInstance;

	public Material MaterialInstance
	{
		get
		{
			if (m_materialInstance == null)
			{
				// Renderer.material clones the shared material on first access, and the cache
				// keeps every later caller on that one copy.
				m_materialInstance = GetComponent<Renderer>().material;
			}
			return m_materialInstance;
		}
	}
}
