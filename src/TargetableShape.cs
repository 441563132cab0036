using UnityEngine;

/// <summary>
/// Sits on a collider that stands for a targetable, so that TargetUtils.GetTargetable can find it from the collider.
/// </summary>
public class TargetableShape : MonoBehaviour
{
    /// <summary>
    /// Serialized, so the targetable this collider stands for can be assigned in the inspector.
    /// </summary>
    public Targetable targetable;
}
