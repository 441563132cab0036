/*
 * Answers team relations, edge-to-edge ground geometry, line of sight and target queries over
 * CombatManager's registered targets. Teams are compared as bit flags. Distances drop the vertical
 * axis and subtract radii. Line of sight defers to LOSManager when one exists, and otherwise
 * raycasts against the Obstacle layer. Enumerations filter the registered targets by team mask and
 * optionally by life, hiding, radius and line of sight. Controller, AIController, AITarget and
 * Destroyable are looked up on first use and cached.
 */
using UnityEngine;

/// <summary>
/// Anything that can be targeted in combat: it has a team, a radius and an aim point, and registers itself
/// with the CombatManager while enabled. Its health is kept by the Destroyable beside it.
/// </summary>
public class Targetable : MonoBehaviour
{
    #region Exposed Fields

    [SerializeField]
    private TeamType m_team = TeamType.Enemy;

    [SerializeField]
    private float m_radius = 0.5f;

    [SerializeField]
    private bool m_useRadiusInCombat = true;

    [SerializeField]
    private Transform m_aimTransform;

    [SerializeField]
    private TargetableShape m_shape;

    [SerializeField]
    private bool m_ignoreLOS;

    #endregion // Exposed Fields

    #region Fields

    /// <summary>
    /// Set in Awake from the serialized team, so it keeps that value after Team changes at runtime.
    /// </summary>
    private TeamType m_initialTeam;
    /// <summary>
    /// A hidden target is refused by CanAttack and skipped by EnumerateAllAliveUnHidden.
    /// </summary>
    private bool m_hidden;
    private bool m_ignoreTargeting;
    private Controller m_controller;
    private AIController m_aiController;
    private AITarget m_aiTarget;
    private Destroyable m_destroyable;
    private BetterList<AIController> m_exclusiveAiAttackers = new BetterList<AIController>();

    #endregion // Fields

    #region Properties

    public TeamType Team { get { return m_team; } set { m_team = value; } }
    public TeamType InitialTeam { get { return m_initialTeam; } set { m_initialTeam = value; } }
    public float Radius { get { return m_radius; } set { m_radius = value; } }
    public bool UseRadiusInCombat { get { return m_useRadiusInCombat; } }
    /// <summary>
    /// Falls back to this object's own transform when no aim transform is assigned, so geometry
    /// never needs a null check.
    /// </summary>
    public Transform AimTransform { get { return m_aimTransform != null ? m_aimTransform : transform; } }
    public TargetableShape Shape { get { return m_shape; } }
    public bool IgnoreLOS { get { return m_ignoreLOS; } set { m_ignoreLOS = value; } }
    public bool Hidden { get { return m_hidden; } set { m_hidden = value; } }
    public bool IgnoreTargeting { get { return m_ignoreTargeting; } set { m_ignoreTargeting = value; } }

    /// <summary>
    /// Unity's overloaded null comparison makes a destroyed cached component count as null, so it
    /// is fetched again.
    /// </summary>
    public Controller Controller { get { return m_controller != null ? m_controller : (m_controller = GetComponent<Controller>()); } }
    public AIController AIController { get { return m_aiController != null ? m_aiController : (m_aiController = GetComponent<AIController>()); } }
    public AITarget AITarget { get { return m_aiTarget != null ? m_aiTarget : (m_aiTarget = GetComponent<AITarget>()); } }
    public Destroyable Destroyable { get { return m_destroyable != null ? m_destroyable : (m_destroyable = GetComponent<Destroyable>()); } }
    /// <summary>
    /// Unlike the four above, this one is not cached and calls GetComponent each time.
    /// </summary>
    public Protection Protection { get { return GetComponent<Protection>(); } }

    /// <summary>
    /// The AI controllers that alone may attack this target while any are listed.
    /// </summary>
    public BetterList<AIController> ExclusiveAiAttackers { get { return m_exclusiveAiAttackers; } }

    #endregion // Properties

    #region MonoBehaviour

    private void Awake()
    {
        // Awake runs before the first OnEnable, so the initial team is captured before
        // registration.
        m_initialTeam = m_team;
    }

    private void OnEnable()
    {
        CombatManager combatManager = CombatManager.Instance;
        // The Contains check keeps a re-enabled target from being listed twice. If no
        // CombatManager exists yet, this object is not registered by this call.
        if (combatManager != null && !combatManager.Targets.Contains(this))
        {
            combatManager.AddTarget(this);
        }
    }

    private void OnDisable()
    {
        CombatManager combatManager = CombatManager.Instance;
        if (combatManager != null)
        {
            // Removing on disable keeps inactive targets out of every enumeration.
            combatManager.RemoveTarget(this);
        }
    }

    #endregion // MonoBehaviour

    #region Teams

    public TeamType GetOppositeTeam()
    {
        switch (m_team)
        {
        case TeamType.Player:
            return TeamType.Enemy;
        case TeamType.Enemy:
            return TeamType.Player;
        default:
            // Neutral, or any team other than Player or Enemy, has no opposite and gets NONE.
            return TeamType.NONE;
        }
    }

    public TeamType GetEnemyTeams()
    {
        return GetOppositeTeam();
    }

    public bool IsEnemy(Targetable a_other)
    {
        // The teams are compared as flags: a Player targetable sees another as an enemy when that
        // other's Team includes the Enemy flag.
        return (a_other.Team & GetEnemyTeams()) != 0;
    }

    public bool IsAlly(Targetable a_other)
    {
        // Neutral is excluded, so two neutral targetables are never allies.
        return a_other.Team == m_team && m_team != TeamType.Neutral;
    }

    public bool IsNeutral(Targetable a_other)
    {
        // True when either side has the Neutral flag.
        return ((a_other.Team | m_team) & TeamType.Neutral) != 0;
    }

    public RelationshipType GetRelationship(Targetable a_other)
    {
        // The order of checks matters: self first, then enemy before ally. Anything else,
        // including neutral, falls through to Neutral.
        if (a_other == this)
            return RelationshipType.Self;
        if (IsEnemy(a_other))
            return RelationshipType.Enemy;
        if (IsAlly(a_other))
            return RelationshipType.Ally;
        return RelationshipType.Neutral;
    }

    /// <summary>
    /// Whether this can attack the other: an enabled, unhidden, living enemy.
    /// </summary>
    public bool CanAttack(Targetable a_other)
    {
        // The cheap rejections come first; the Destroyable lookup and team test run only for a
        // visible, enabled other.
        if (a_other == null || a_other == this || !a_other.isActiveAndEnabled || a_other.Hidden)
            return false;

        Destroyable destroyable = a_other.Destroyable;
        if (destroyable != null && destroyable.IsDead)
            return false;

        return IsEnemy(a_other);
    }

    /// <summary>
    /// The physics layers that targetables of the given teams are on.
    /// </summary>
    public static int TeamMaskToLayerMask(TeamType a_teamMask)
    {
        int layerMask = 0;
        // Only these three teams map to layers, each through a layer of the same name. Teams whose
        // layer does not exist are skipped. Player | Enemy on layers 8 and 9 gives (1 << 8) | (1
        // << 9) = 768.
        foreach (TeamType team in new TeamType[] { TeamType.Player, TeamType.Enemy, TeamType.Neutral })
        {
            if ((a_teamMask & team) == 0)
                continue;

            int layer = LayerMask.NameToLayer(team.ToString());
            if (layer >= 0)
                layerMask |= 1 << layer;
        }
        return layerMask;
    }

    #endregion // Teams

    #region Geometry

    /// <summary>
    /// Ground distance between the edges of this and the other.
    /// </summary>
    public float Distance(Targetable a_other)
    {
        Vector3 delta = a_other.AimTransform.position - AimTransform.position;
        delta.y = 0.0f;
        // Aim points 3 apart with radii 0.5 and 1 give 1.5. Each radius counts only when its owner
        // uses radius in combat, and overlapping shapes clamp to 0.
        float radii = (m_useRadiusInCombat ? m_radius : 0.0f) + (a_other.UseRadiusInCombat ? a_other.Radius : 0.0f);
        return Mathf.Max(0.0f, delta.magnitude - radii);
    }

    public float DistanceSq(Targetable a_other)
    {
        // Squares the edge-to-edge distance, not the distance between centres.
        float distance = Distance(a_other);
        return distance * distance;
    }

    /// <summary>
    /// Angle in degrees between the way this faces and the way to the other.
    /// </summary>
    public float Angle(Targetable a_other)
    {
        // Facing comes from this transform's forward, while the origin is the aim point.
        return Angle(a_other, AimTransform.position, transform.forward);
    }

    /// <summary>
    /// Angle in degrees between a direction and the way from this to the other.
    /// </summary>
    public float Angle(Targetable a_other, Vector3 a_direction)
    {
        return Angle(a_other, AimTransform.position, a_direction);
    }

    /// <summary>
    /// Squared ground distance from a position to the other's edge (see TargetUtils.DistanceSq).
    /// </summary>
    public static float DistanceSq(Targetable a_other, Vector3 a_position)
    {
        return TargetUtils.DistanceSq(a_other, a_position);
    }

    /// <summary>
    /// Ground angle in degrees between a direction and the way from a position to the other.
    /// </summary>
    public static float Angle(Targetable a_other, Vector3 a_position, Vector3 a_direction)
    {
        Vector3 toOther = a_other.AimTransform.position - a_position;
        toOther.y = 0.0f;
        a_direction.y = 0.0f;
        // Vector3.Angle is unsigned, from 0 to 180, so left and right give the same value.
        return Vector3.Angle(a_direction, toOther);
    }

    #endregion // Geometry

    #region Line Of Sight

    public bool LOS(Targetable a_other)
    {
        LOSManager losManager = LOSManager.Instance;
        if (losManager != null)
            return losManager.Check(this, a_other);

        // When a manager exists, its answer alone is used, and neither IgnoreLOS flag is read
        // here.
        return m_ignoreLOS || a_other.IgnoreLOS || CheckLOS(a_other);
    }

    /// <summary>
    /// Whether no obstacle stands between the aim points of this and the other.
    /// </summary>
    public bool CheckLOS(Targetable a_other)
    {
        int obstacleLayer = LayerMask.NameToLayer("Obstacle");
        // Without an Obstacle layer the mask is 0, the raycast hits nothing, and sight is reported
        // as clear.
        int layerMask = obstacleLayer >= 0 ? 1 << obstacleLayer : 0;
        Vector3 from = AimTransform.position;
        Vector3 delta = a_other.AimTransform.position - from;
        RaycastHit hit;
        // The ray runs from this aim point toward the other's and stops at the distance between
        // them, so obstacles beyond the target do not count.
        return !Physics.Raycast(from, delta.normalized, out hit, delta.magnitude, layerMask);
    }

    #endregion // Line Of Sight

    #region Enumeration

    public BetterList<Targetable> EnumerateAll(TeamType a_teamMask)
    {
        // float.MaxValue switches off the radius filter in Enumerate.
        return Enumerate(a_teamMask, float.MaxValue, false, false);
    }

    public BetterList<Targetable> EnumerateAllAliveUnHidden(TeamType a_teamMask)
    {
        return Enumerate(a_teamMask, float.MaxValue, false, true);
    }

    public BetterList<Targetable> EnumerateWithinRadius(float a_radius, TeamType a_teamMask)
    {
        return Enumerate(a_teamMask, a_radius, false, false);
    }

    public BetterList<Targetable> EnumerateWithinRadiusLOS(float a_radius, TeamType a_teamMask)
    {
        return Enumerate(a_teamMask, a_radius, true, false);
    }

    /// <summary>
    /// The targetables that a cylinder of the given radius and height, swept from here along a direction for a
    /// distance, would touch.
    /// </summary>
    public BetterList<Targetable> EnumerateWithinCast(Vector3 a_direction, float a_distance, float a_radius, float a_height, TeamType a_teamMask = TeamType.All)
    {
        BetterList<Targetable> result = new BetterList<Targetable>();
        CombatManager combatManager = CombatManager.Instance;
        if (combatManager == null)
            return result;

        // The cast starts from transform.position, not the aim point, and the direction is
        // flattened to the ground.
        Vector3 origin = transform.position;
        Vector3 direction = a_direction;
        direction.y = 0.0f;
        direction.Normalize();

        foreach (Targetable other in combatManager.Targets)
        {
            if (other == this || other == null || !other.isActiveAndEnabled || (other.Team & a_teamMask) == 0)
                continue;

            Vector3 delta = other.transform.position - origin;
            // The height filter keeps others whose position lies between their radius below the
            // origin and the height plus their radius above it.
            if (delta.y < -other.Radius || delta.y > a_height + other.Radius)
                continue;

            delta.y = 0.0f;
            // Clamping projects onto the swept segment. With direction forward, distance 5 and
            // another at (1, 0, 7), along is 5, closest is (0, 0, 5), and the offset is √5 ≈ 2.24.
            float along = Mathf.Clamp(Vector3.Dot(delta, direction), 0.0f, a_distance);
            Vector3 closest = direction * along;
            // Only the cast radius and the other's radius count; this targetable's own radius is
            // ignored.
            if ((delta - closest).magnitude <= a_radius + other.Radius)
                result.Add(other);
        }
        return result;
    }

    private BetterList<Targetable> Enumerate(TeamType a_teamMask, float a_radius, bool a_los, bool a_aliveUnHidden)
    {
        BetterList<Targetable> result = new BetterList<Targetable>();
        CombatManager combatManager = CombatManager.Instance;
        if (combatManager == null)
            return result;

        foreach (Targetable other in combatManager.Targets)
        {
            if (other == this || other == null || !other.isActiveAndEnabled || (other.Team & a_teamMask) == 0)
                continue;

            if (a_aliveUnHidden && (other.Hidden || (other.Destroyable != null && other.Destroyable.IsDead)))
                continue;

            // Measured from this aim point to the other's edge through TargetUtils, and compared
            // squared to avoid a square root.
            if (a_radius < float.MaxValue && DistanceSq(other, AimTransform.position) > a_radius * a_radius)
                continue;

            // Line of sight is tested only for targets that passed every earlier filter.
            if (a_los && !LOS(other))
                continue;

            result.Add(other);
        }
        return result;
    }

    #endregion // Enumeration
}
