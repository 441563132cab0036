/*
 * Declares a component with no members of its own.
 */
using UnityEngine;

namespace Fentera.Traps
{
	public class TrapGroup : MonoBehaviour
	{
	}
}
