/*
 * Asset of curves over progress t from 0 to 1, read by MotionController. X, Y and Z offset the
 * position, Pitch, Yaw and Roll add degrees of rotation, and LocalScale and PositionEase remap t
 * for scale and for the straight-line blend.
 */
using UnityEngine;

public class FlightPath : ScriptableObject
{
    /// <summary>
    /// True makes the X, Y and Z offsets use world axes instead of axes built from the travel
    /// direction.
    /// </summary>
    public bool UseWorldAxes;

    public AnimationCurve X = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
    public AnimationCurve Y = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
    public AnimationCurve Z = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);

    public AnimationCurve Pitch = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
    public AnimationCurve Yaw = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
    public AnimationCurve Roll = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);

    public AnimationCurve LocalScale = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public AnimationCurve PositionEase = AnimationCurve.Linear(0f, 0f, 1f, 1f);
}
