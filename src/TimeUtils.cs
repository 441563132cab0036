/*
 * Coroutine that yields each frame until Game.RealTime has advanced by a_seconds; zero or less
 * ends at once.
 */
using System.Collections;
using UnityEngine;

public class TimeUtils : MonoBehaviour
{
	//------------------------------------------------------------------------
	public static IEnumerator WaitTimeScaleIndependant(float a_seconds)
	{
		float time = Game.RealTime;
		while (Game.RealTime - time < a_seconds)
			yield return null;
	}
}
