/*
 * Spawns one or more copies of a proxy prefab when the effect is applied, then hands each copy to
 * CombatProxy.Engage. GetProxyInfo works out one base position and rotation per apply, from the
 * origin, the Source or the target, with an optional model node, ground snap, random offsets,
 * aiming, axis clearing and random rotation. Apply then fans the copies out evenly across the
 * offset and spread ranges. Filters and child effects are gathered from child objects on first use
 * and cached, so children added later are not picked up. The container properties forward to the
 * owning Container.
 */
using System.Linq;
using Fentera;
using Fentera.Cameras;
using UnityEngine;

public class CombatEffectProxy : CombatEffect, ICombatEffectContainer
{
    /// <summary>
    /// Chooses which transform GetProxyInfo anchors to: the apply origin, the effect's Source, or
    /// the target's Targetable.
    /// </summary>
    private enum Placement
    {
        Origin,
        Source,
        Target
    }

    /// <summary>
    /// Root whose children are searched for CombatFilter components; when unassigned, the effect's
    /// own transform is searched instead.
    /// </summary>
    [SerializeField]
    private Transform m_filters;

    [SerializeField]
    [Header("Proxy")]
    private CombatProxy m_proxy;

    /// <summary>
    /// When set, ProxyPrefab comes from the Source's AIController.DefaultProxy and m_proxy is
    /// ignored.
    /// </summary>
    [SerializeField]
    private bool m_useTemplateProxy;

    /// <summary>
    /// Layer name applied recursively to every spawned proxy; null or empty falls back to the
    /// "Proxy" layer.
    /// </summary>
    [SerializeField]
    private string m_layer;

    [SerializeField]
    [Header("Placement")]
    private Placement m_placement;

    /// <summary>
    /// Attach node name, used both to refine the placement transform through the anchor's Model and
    /// as the node passed to Attach when m_isAttached is set.
    /// </summary>
    [SerializeField]
    private string m_node;

    /// <summary>
    /// The three per-axis flags take that axis of the position from the anchor object rather than
    /// from the resolved node.
    /// </summary>
    [SerializeField]
    private bool m_useObjectX;

    [SerializeField]
    private bool m_useObjectY;

    [SerializeField]
    private bool m_useObjectZ;

    [SerializeField]
    private bool m_useIdentityRotation;

    /// <summary>
    /// Only consulted when m_useIdentityRotation is off; otherwise the node's rotation is used.
    /// </summary>
    [SerializeField]
    private bool m_useObjectRotation;

    [SerializeField]
    private bool m_placeOnGround;

    /// <summary>
    /// Min and max for a random world-space offset, rolled once per GetProxyInfo call, so every
    /// copy from one Apply shares the same value.
    /// </summary>
    [SerializeField]
    private Vector2 m_placementOffsetX;

    [SerializeField]
    private Vector2 m_placementOffsetY;

    [SerializeField]
    private Vector2 m_placementOffsetZ;
    
    /// <summary>
    /// Turns the base rotation toward the target only when the target lies within 20 degrees of yaw
    /// and 30 of pitch; m_forceAimAtTarget drops that limit.
    /// </summary>
    [SerializeField]
    private bool m_aimAtTarget;

    [SerializeField]
    private bool m_forceAimAtTarget;

    /// <summary>
    /// Each flag zeroes one Euler component of the rotation after aiming and before the random
    /// rotation is added.
    /// </summary>
    [SerializeField]
    private bool m_clearPitch;

    [SerializeField]
    private bool m_clearYaw;

    [SerializeField]
    private bool m_clearRoll;

    /// <summary>
    /// Degree ranges for a random extra rotation, rolled once per GetProxyInfo call and applied
    /// last.
    /// </summary>
    [SerializeField]
    private Vector2 m_randomPitch = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 m_randomYaw = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 m_randomRoll = new Vector2(0f, 0f);

    /// <summary>
    /// Adds 0 to m_quantityRand extra copies, both ends inclusive, on top of m_quantity; zero or
    /// less adds none.
    /// </summary>
    [SerializeField]
    private int m_quantityRand;

    [SerializeField]
    [Header("Quantity")]
    private int m_quantity = 1;

    /// <summary>
    /// Yaw range in degrees spread across the copies; see Apply for how the steps are derived.
    /// </summary>
    [SerializeField]
    private Vector2 m_spread = new Vector2(0f, 0f);

    /// <summary>
    /// Local translation ranges spread across the copies in the same way as m_spread.
    /// </summary>
    [SerializeField]
    private Vector2 m_offsetX = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 m_offsetY = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 m_offsetZ = new Vector2(0f, 0f);

    /// <summary>
    /// One pitch value is rolled per Apply and shared by all copies; it is only written to copies
    /// whose spread angle is non-zero.
    /// </summary>
    [SerializeField]
    private Vector2 m_randomProjectilePitch = new Vector2(0f, 0f);

    [SerializeField]
    [Header("Options")]
    private bool m_isAttached;

    /// <summary>
    /// These three flags and m_isManagedBySourceBuff are only exposed through the IsManaged
    /// properties; this class does not read them itself.
    /// </summary>
    [SerializeField]
    private bool m_isManagedBySourceLifetime;

    [SerializeField]
    private bool m_isManagedBySourceHitBy;

    [SerializeField]
    private bool m_isManagedByActionLifetime;

    [SerializeField]
    private CombatEffectBuff m_isManagedBySourceBuff;

    [SerializeField]
    private bool m_isBlockable;

    [SerializeField]
    private bool m_isInterceptable;

    [SerializeField]
    private bool m_ignoreBlock;

    private CombatFilter[] m_cachedFilters;

    /// <summary>
    /// Running total of proxies spawned across all applies; it is never reset here.
    /// </summary>
    private int m_count;

    /// <summary>
    /// Reset to 0 at the start of Apply and incremented after each Engage, so it equals the copy's
    /// index while that copy is engaging.
    /// </summary>
    private int m_spawnIndex;

    private int m_lastSpawnedQuantity;

    private CombatEffect[] m_cachedCombatEffects;

    public int Count => m_count;

    public int SpawnIndex => m_spawnIndex;

    public int SpawnedQuantity => m_lastSpawnedQuantity;

    public bool IsManagedBySourceLifetime => m_isManagedBySourceLifetime;

    public bool IsManagedBySourceHitBy => m_isManagedBySourceHitBy;

    public bool IsManagedByActionLifetime => m_isManagedByActionLifetime;

    public CombatEffectBuff IsManagedBySourceBuff => m_isManagedBySourceBuff;

    /// <summary>
    /// Throws InvalidOperationException when the template proxy is requested but the Source has no
    /// AIController. It is read once per copy inside the Apply loop.
    /// </summary>
    public CombatProxy ProxyPrefab
    {
        get
        {
            if (m_useTemplateProxy)
            {
                AIController component = Source.GetComponent<AIController>();
                if (component != null)
                {
                    return component.DefaultProxy;
                }
            }
            else
            {
                return m_proxy;
            }
            throw new System.InvalidOperationException();
        }
    }

    private CombatFilter[] Filters
    {
        get
        {
            if (m_cachedFilters == null)
            {
                m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>((!(m_filters != null)) ? base.transform : m_filters).ToArray();
            }
            return m_cachedFilters;
        }
    }

    /// <summary>
    /// Every filter must pass, and the check stops at the first failure; with no filters it returns
    /// true.
    /// </summary>
    public bool CheckFilters(Targetable a_target)
    {
        CombatFilter[] filters = Filters;
        foreach (CombatFilter combatFilter in filters)
        {
            if (!combatFilter.DoCheck(this, a_target))
            {
                return false;
            }
        }
        return true;
    }

    protected override void Apply(ApplyContext a_context)
    {
        Vector3 proxyPosition;
        Quaternion proxyRotation;
        Transform proxyTransform;
        GetProxyInfo(a_context.Target, a_context.Origin, out proxyPosition, out proxyRotation, out proxyTransform);
        // With quantity 4 and m_spread (-30, 30), the range is 60 and the step is 15, giving
        // angles -30, -15, 0 and 15, so the upper bound itself is never reached. A single copy
        // keeps step 0 and uses m_spread.x.
        float spreadRange = m_spread.y - m_spread.x;
        float spreadStep = 0f;
        Vector3 offsetRange = new Vector3(m_offsetX.y - m_offsetX.x, m_offsetY.y - m_offsetY.x, m_offsetZ.y - m_offsetZ.x);
        Vector3 offsetStep = Vector3.zero;
        int quantity = m_quantity;
        if (m_quantityRand > 0)
        {
            // Integer Random.Range excludes its maximum, hence the +1 to make m_quantityRand
            // reachable.
            quantity += Random.Range(0, m_quantityRand + 1);
        }
        if (quantity > 1)
        {
            float fraction = 1f / (float)quantity;
            spreadStep = spreadRange * fraction;
            offsetStep = new Vector3(offsetRange.x * fraction, offsetRange.y * fraction, offsetRange.z * fraction);
        }
        float projectilePitch = Random.Range(m_randomProjectilePitch.x, m_randomProjectilePitch.y);
        m_lastSpawnedQuantity = quantity;
        m_spawnIndex = 0;
        for (int i = 0; i < quantity; i++)
        {
            CombatProxy combatProxy = Object.Instantiate(ProxyPrefab, proxyPosition, proxyRotation);
            ObjectUtils.SetLayerRecursively(combatProxy.gameObject, LayerMask.NameToLayer((!string.IsNullOrEmpty(m_layer)) ? m_layer : "Proxy"));
            float offsetX = m_offsetX.x + offsetStep.x * (float)i;
            float offsetY = m_offsetY.x + offsetStep.y * (float)i;
            float offsetZ = m_offsetZ.x + offsetStep.z * (float)i;
            // Translate with plain floats moves in the proxy's local space, so the offsets follow
            // the base rotation.
            combatProxy.transform.Translate(offsetX, offsetY, offsetZ);
            float spread = m_spread.x + spreadStep * (float)i;
            if (spread != 0f)
            {
                // Rotates the forward vector about the proxy's own up axis by the spread angle;
                // LookAt then faces that way using world up.
                Vector3 direction = Quaternion.AngleAxis(spread, combatProxy.transform.up) * combatProxy.transform.forward;
                combatProxy.transform.LookAt(combatProxy.transform.position + direction);
                if (projectilePitch != 0f)
                {
                    // Overwrites the absolute pitch instead of adding to it.
                    Vector3 eulerAngles = combatProxy.transform.eulerAngles;
                    eulerAngles.x = projectilePitch;
                    combatProxy.transform.eulerAngles = eulerAngles;
                }
            }
            if (m_isAttached)
            {
                // Attaches after the offset and spread are applied, so the proxy keeps the pose it
                // has at this point.
                combatProxy.Attach(proxyTransform, m_node);
            }
            // SpawnIndex still holds i here, because it is incremented only after Engage.
            combatProxy.Engage(this, a_context.Target, a_context.Origin);
            m_spawnIndex++;
            m_count++;
        }
    }

    /// <summary>
    /// Starts from the target point with identity rotation and no transform. If no anchor resolves,
    /// for example Target placement without a Targetable, only the ground snap, random offset, aim
    /// and rotation steps shape the result.
    /// </summary>
    public void GetProxyInfo(CombatTarget a_target, Transform a_origin, out Vector3 a_position, out Quaternion a_rotation, out Transform a_transform)
    {
        a_position = a_target.Position;
        a_rotation = Quaternion.identity;
        a_transform = null;
        Transform transform = null;
        switch (m_placement)
        {
            case Placement.Origin:
                transform = a_origin;
                break;
            case Placement.Source:
                transform = Source.transform;
                break;
            case Placement.Target:
                if (a_target.Targetable != null)
                {
                    transform = a_target.Targetable.transform;
                }
                break;
        }
        a_transform = transform;
        // a_transform becomes whatever FindAttachNode returns; if that is null, the position and
        // rotation copy below is skipped.
        if (!string.IsNullOrEmpty(m_node) && a_transform != null)
        {
            Model model = ModelUtils.GetModel(a_transform);
            if (model != null)
            {
                a_transform = model.FindAttachNode(m_node);
            }
        }
        if (a_transform != null && transform != null)
        {
            // For example, with only m_useObjectY set, the copy takes x and z from the node and y
            // from the anchor object.
            a_position.x = (m_useObjectX ? transform.position.x : a_transform.position.x);
            a_position.y = (m_useObjectY ? transform.position.y : a_transform.position.y);
            a_position.z = (m_useObjectZ ? transform.position.z : a_transform.position.z);
            a_rotation = (m_useIdentityRotation ? Quaternion.identity : ((!m_useObjectRotation) ? a_transform.rotation : transform.rotation));
        }
        RaycastHit hitInfo;
        // Casts straight down from the computed point with unlimited distance against layer mask
        // 1, which covers only layer 0; with no hit, the point is left unchanged.
        if (m_placeOnGround && Physics.Raycast(a_position, Vector3.down, out hitInfo, float.MaxValue, 1))
        {
            a_position = hitInfo.point;
        }
        float offsetX = Random.Range(m_placementOffsetX.x, m_placementOffsetX.y);
        float offsetY = Random.Range(m_placementOffsetY.x, m_placementOffsetY.y);
        float offsetZ = Random.Range(m_placementOffsetZ.x, m_placementOffsetZ.y);
        a_position += new Vector3(offsetX, offsetY, offsetZ);
        if (m_aimAtTarget)
        {
            // Aims at the Targetable's AimTransform when there is one, otherwise at the raw target
            // point.
            var vector = a_target.Position;
            if (a_target.Targetable != null)
            {
                vector = a_target.Targetable.AimTransform.position;
            }
            var vector2 = vector - a_position;
            var normalized = vector2.normalized;
            // normalized returns a zero vector when the target is at, or almost at, the spawn
            // point, so the anchor's forward is used as the direction instead.
            if (transform != null && normalized.magnitude < 0.1f)
            {
                normalized = transform.forward;
            }
            // Expresses the direction in the frame of the current rotation, so the yaw and pitch
            // below are relative to the current facing.
            var quaternion = Quaternion.Inverse(a_rotation);
            var v = quaternion * normalized;
            var v2 = v;
            v2.y = 0f;
            v2.Normalize();
            // Yaw in degrees, with 0 straight ahead: v2 (0,0,1) gives atan2(1,0) = 90, minus 90 =
            // 0, and v2 (1,0,0) gives 180 - 90 = 90.
            var aimYaw = Mathf.Atan2(v2.z, 0f - v2.x) * 57.29578f - 90f;
            var v3 = v;
            v3.x = 0f;
            v3.Normalize();
            // Pitch in degrees from the vertical component once sideways motion is removed:
            // straight up gives 90.
            var aimPitch = Mathf.Asin(v3.y) * 57.29578f;
            if (m_forceAimAtTarget || (Mathf.Abs(aimYaw) <= 20f && Mathf.Abs(aimPitch) <= 30f))
            {
                a_rotation = Quaternion.LookRotation(normalized);
            }
        }
        if (m_clearPitch || m_clearYaw || m_clearRoll)
        {
            // eulerAngles come back in the range 0 to 360, and the axes that are not cleared keep
            // those values.
            var eulerAngles = a_rotation.eulerAngles;
            a_rotation = Quaternion.Euler((!m_clearPitch) ? eulerAngles.x : 0f, (!m_clearYaw) ? eulerAngles.y : 0f, (!m_clearRoll) ? eulerAngles.z : 0f);
        }
        var randomPitch = Random.Range(m_randomPitch.x, m_randomPitch.y);
        var randomYaw = Random.Range(m_randomYaw.x, m_randomYaw.y);
        var randomRoll = Random.Range(m_randomRoll.x, m_randomRoll.y);
        var randomRotation = Quaternion.Euler(randomPitch, randomYaw, randomRoll);
        // Multiplying on the left applies the random rotation about world axes, after all the
        // earlier steps.
        a_rotation = randomRotation * a_rotation;
    }
    public override string ToString()
    {
        // Reads ProxyPrefab, so it throws under the same condition as that property.
        return string.Concat(ProxyPrefab, ": ", string.Join(", ", CombatEffects.Select((CombatEffect e)=>e.ToString()).ToArray()));
    }

    /// <summary>
    /// These container members forward to the owning Container, so this effect shares the parent's
    /// model, effect set, source info, category and stage.
    /// </summary>
    public Model Model => Container.Model;

    public EffectSet EffectSet => Container.EffectSet;

    public CombatSourceInfo CombatSourceInfo => Container.CombatSourceInfo;

    public CombatCategory Category => Container.Category;

    public CombatStage Stage => Container.Stage;

    public bool IsBlockable => m_isBlockable;

    public bool IsInterceptable => m_isInterceptable;

    public bool IgnoreBlock => m_ignoreBlock;

    /// <summary>
    /// Searches the effect's own transform, not m_filters, and caches the result on first access.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(base.transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }
}
