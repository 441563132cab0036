/*
 * Limits its camera to one quarter of the screen, chosen by the serialized quadrant.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SplitScreenCamera : MonoBehaviour
{
	private enum Quadrant
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	private Camera m_camera;

	[SerializeField]
	private Quadrant m_quadrant;

	private void Awake()
	{
		m_camera = GetComponent<Camera>();
		// Viewport rects are normalised with y measured from the bottom, so the top quadrants
		// start at 0.5; the choice is applied only in Awake.
		switch (m_quadrant)
		{
		case Quadrant.TopLeft:
			m_camera.rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
			break;
		case Quadrant.TopRight:
			m_camera.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
			break;
		case Quadrant.BottomLeft:
			m_camera.rect = new Rect(0f, 0f, 0.5f, 0.5f);
			break;
		case Quadrant.BottomRight:
			m_camera.rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
			break;
		}
	}
}
