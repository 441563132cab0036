using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something whose collisions play surface effects: the CollisionSurfaceEffects beneath it register with it and
/// trigger effects through it.
/// </summary>
public interface ISurfaceEffects
{
    List<CollisionSurfaceEffect> CollisionSurfaceEffects { get; }

    /// <summary>
    /// a_position is optional, and null means no contact point is given.
    /// </summary>
    void Trigger(string a_event, Vector3? a_position);
}
