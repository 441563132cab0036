using UnityEngine;

/// <summary>
/// Where a triggered effect plays, where it does not follow its model's attach node: a position and rotation
/// to place it at, or a transform to attach it to.
/// </summary>
public struct EffectContext
{
    /// <summary>
    /// Null keeps the position or rotation taken from the attach node or model.
    /// </summary>
    public Vector3? Position;
    public Quaternion? Rotation;
    public Transform Transform;
}
