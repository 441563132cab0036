using UnityEngine;

namespace Fentera.Cameras
{
	// A point the player's camera turns about during a boss phase; switched on and off with its game object.
	public class CameraPivot : MonoBehaviour
	{
	}
}
