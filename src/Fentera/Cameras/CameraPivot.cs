using UnityEngine;

namespace Fentera.Cameras
{
	// A point the player's camera turns about during a boss phase; switched on and off with its game object.
	public class CameraPivot : MonoBehaviour
	{
		// places this pivot between two configurations of it
		public void Lerp(CameraPivot a_from, CameraPivot a_to, float a_percent)
		{
			// Lerp and Slerp clamp a_percent to 0..1: 0 gives a_from's pose, 1 gives a_to's.
			transform.position = Vector3.Lerp(a_from.transform.position, a_to.transform.position, a_percent);
			transform.rotation = Quaternion.Slerp(a_from.transform.rotation, a_to.transform.rotation, a_percent);
		}
	}
}
