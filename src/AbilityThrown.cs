using UnityEngine;

/// <summary>
/// An ability thrown at a place the player picks with a throw helper: in a direction, at a single target (or a
/// projectile at it), or over an area.
/// </summary>
public class AbilityThrown : Ability
{
    /// <summary>
    /// Chooses how the throw helper picks the place: a direction, one target, a projectile at one
    /// target, or an area.
    /// </summary>
    public enum TargetMode
    {
        Direction,
        Single,
        SingleProjectile,
        Area,
    }

    [SerializeField]
    private TargetMode m_mode = TargetMode.Area;

    /// <summary>
    /// Range, Radius and InitialDistance are only stored here, and the class never reads them
    /// itself.
    /// </summary>
    [SerializeField]
    private float m_range = 10.0f;

    [SerializeField]
    private float m_radius = 2.0f;

    [SerializeField]
    private float m_initialDistance = 3.0f;

    [SerializeField]
    private string m_throwAnimation;

    [SerializeField]
    private PlayerCombatHelper m_throwHelper;

    /// <summary>
    /// When set, the helper waits for an animation event instead of starting with the throw.
    /// </summary>
    [SerializeField]
    private bool m_throwHelperStartOnAnimEvent;

    [SerializeField]
    private bool m_lockCameraOnThrowTarget;

    public TargetMode Mode { get { return m_mode; } }
    public float Range { get { return m_range; } }
    public float Radius { get { return m_radius; } }
    public float InitialDistance { get { return m_initialDistance; } }
    public string ThrowAnimation { get { return m_throwAnimation; } }
    public PlayerCombatHelper ThrowHelper { get { return m_throwHelper; } }
    public bool ThrowHelperStartOnAnimEvent { get { return m_throwHelperStartOnAnimEvent; } }
    public bool LockCameraOnThrowTarget { get { return m_lockCameraOnThrowTarget; } }
}
