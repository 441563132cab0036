using UnityEngine;

// this class allows us to do timed delays on camera targets
// so we can destroy them to trigger events if other objects look at them
// after that time delay - the camera manager reparents them
// if they exist in the future and duplicates the target
public class TemporaryCameraTarget : MonoBehaviour
{  
    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        CancelInvoke();
    }

    // start the timer for destroying this target
    public void TriggerRemoval(float a_timeTilDestruction)
    {
        // in case it was called multiple times
        CancelInvoke();

        // start the timer
        Invoke("DestroySelf", a_timeTilDestruction);
    }

    void DestroySelf()
    {
        // kill the time
        ObjectUtils.Destroy(gameObject);
    }
}
