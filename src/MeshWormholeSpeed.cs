using UnityEngine;

// Scrolls the wormhole mesh's texture along the tunnel: inwards when the wormhole is entered, outwards when it
// is left.
[RequireComponent(typeof(Renderer))]
public class MeshWormholeSpeed : MonoBehaviour
{
	[SerializeField]
	private float m_speed = 1f;

	private MeshWormhole.Direction m_direction = MeshWormhole.Direction.In;

	public void SetDirection(MeshWormhole.Direction a_direction)
	{
		m_direction = a_direction;
	}

	private void Update()
	{
		Material material = GetComponent<Renderer>().material;
		// Direction.In scrolls the offset forward and any other direction backward; scaling by
		// deltaTime keeps speed independent of frame rate.
		float step = m_speed * Time.deltaTime * (m_direction == MeshWormhole.Direction.In ? 1f : -1f);
		material.mainTextureOffset += new Vector2(0f, step);
	}
}
