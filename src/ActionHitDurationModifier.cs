/*
 * Abstract component that maps a controller and base duration to an adjusted duration.
 */
using UnityEngine;

abstract public class ActionHitDurationModifier : MonoBehaviour
{
    abstract public float GetDuration(Controller a_controller, float a_duration);
}
