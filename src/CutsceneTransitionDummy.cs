/*
 * An ITransition that never reports a skip and always allows proceeding; its waits poll Time.time
 * once per frame.
 */
using System.Collections;
using UnityEngine;

public class CutsceneTransitionDummy : MonoBehaviour, ITransition
{
	public IEnumerator DelayedCallback( float a_time, System.Action a_action )
	{
		float time = Time.time;
		// Time.time is scaled time, so the wait stretches when Time.timeScale is lowered and does
		// not end while it is zero.
		while ( Time.time - time < a_time )
		{
			yield return null;
		}

		a_action();
	}

	public bool Skip
	{
		get
		{
			return false;
		}
	}

	public IEnumerator WaitForSeconds( float a_time )
	{
		float time = Time.time;
		while ( !Skip &&
			Time.time - time < a_time )
		{
			yield return null;
		}
	}

	public bool CanProceed
	{
		get
		{
			return true;
		}
	}
}
