using UnityEngine;

namespace Fentera.Cameras
{
	// Marks something the player's camera should keep in view; the higher the priority, the more it is favoured.
	public class CameraTarget : MonoBehaviour
	{
		/// <summary>
		/// Priority and radius both default to 1 until set in the inspector or through the
		/// properties.
		/// </summary>
		[SerializeField] private float m_priority = 1.0f;
		[SerializeField] private bool m_isPrimaryTarget;
		[SerializeField] private float m_radius = 1.0f;

		// how far about the target the camera keeps in view
		public float Radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}

		public float Priority
		{
			get { return m_priority; }
			set { m_priority = value; }
		}

		public bool IsPrimaryTarget
		{
			get { return m_isPrimaryTarget; }
			set { m_isPrimaryTarget = value; }
		}
	}
}
