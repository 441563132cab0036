/*
 * Spawns a portal prefab at the transform picked by the linked ActionPortalSummonGoblin and sends
 * the thief controller toward it. The summon action's Check must already have set PortalTransform
 * before Begin runs here. Complete stops the spawned portal and drops the reference.
 */
#pragma warning disable 108
using Fentera;
using System;
using UnityEngine;

public class ActionPortalGoblin : Fentera.Action
{
    [SerializeField]
    public ActionPortalSummonGoblin m_portalAction;

    private Portal m_portal;

    public Portal Portal
    {
        get
        {
            return m_portal;
        }
    }

    private ThiefController Controller
    {
        get
        {
            return Actor.GetComponent<ThiefController>();
        }
    }

    private Targetable Targetable
    {
        get
        {
            return Actor.GetComponent<Targetable>();
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The portal transform's height is moved onto the nav mesh before spawning, so the portal
        // and the destination sit on walkable ground.
        PhysicsUtils.ClampTransformYToNavMesh(m_portalAction.PortalTransform);
        m_portal = ObjectUtils.Instantiate(Controller.PortalPrefab, m_portalAction.PortalTransform, true);

        // Uses the portal's own transform, so the destination follows the spawned object rather
        // than the source transform.
        Controller.Destination = m_portal.transform;

        return true;
    }

    public override void Complete()
    {
        m_portal.Stop();
        // Cleared so Portal reads null between runs.
        m_portal = null;

        base.Complete();
    }
}
