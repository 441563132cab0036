/*
 * Scrolls one material's main texture offset by speed times the time since the last render. If no
 * material is assigned it takes the renderer's own.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UVScrollerSimple : MonoBehaviour
{
	[SerializeField]
	private Material material;
	[SerializeField]
	private Vector2 speed = Vector2.zero;

	private Material m_materialInstance;
	private float m_lastUpdateTime;
	
	//------------------------------------------------------------------------
	private void Awake()
	{
		if (material == null)
			material = this.GetComponent<Renderer>().material;

		// Seeding the time here keeps the first render's step small.
		m_lastUpdateTime = Time.timeSinceLevelLoad;
	}

	//------------------------------------------------------------------------
	private void OnWillRenderObject()
	{
		float deltaTime = Time.timeSinceLevelLoad - m_lastUpdateTime;
		m_lastUpdateTime = Time.timeSinceLevelLoad;

		Vector2 wrappedOffset = material.mainTextureOffset + (speed * deltaTime);
		// % keeps the sign, so with negative speeds the offset stays within (-1, 0].
		material.mainTextureOffset = new Vector2(wrappedOffset.x % 1.0f, wrappedOffset.y % 1.0f);
	}
}
