/*
 * Base for intro cutscenes: each of the three virtual phases waits one frame by default, and the
 * ITransition answers are fixed (no skip, always proceed), with a scaled-time wait helper.
 */
using System.Collections;
using Fentera.EnvironmentalStates;
using UnityEngine;

public abstract class IntroCutscene : MonoBehaviour, ITransition
{
	public virtual IEnumerator PreIntro()
	{
		yield return null;
	}

	public virtual IEnumerator Play()
	{
		yield return null;
	}
	
	public virtual IEnumerator PostIntro()
	{
		yield return null;
	}

    public bool Skip {
        get { return false; }
    }

    public bool CanProceed 
    {
        get { return true; }
    }

    public IEnumerator WaitForSeconds(float a_time) 
    {
        var time = Time.time;

        while((Time.time - time) < a_time){
            yield return null;
        }
    }
}
