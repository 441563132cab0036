/*
 * Passes when the slot carries a spice whose Id matches the configured spice prefab. The link is
 * resolved again each time it is needed. The resolved prefab is also yielded as a task holder and
 * as a holder proxy, so code that walks tasks can reach into it.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Spice")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotSpice : ConditionTaskMapLayoutSlot, ITaskHolderProxy
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public SpiceLink m_spicePrefab = new SpiceLink();

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            Spice spice = m_spicePrefab.Resolve();
            return "slot has " + (spice != null ? spice.name : "?") + " spice";
        }
    }

    #endregion Properties

    #region Methods

    public IEnumerable<ITaskHolder> GetTaskHolders()
    {
        // Yields nothing when the link does not resolve.
        var spicePrefab = m_spicePrefab.Resolve();

        if (spicePrefab != null)
        {
            yield return spicePrefab;
        }
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
    {
        var spicePrefab = m_spicePrefab.Resolve();

        if (spicePrefab != null)
        {
            yield return spicePrefab;
        }
    }

    protected override bool OnCheck()
    {
        if (agentObject != null)
        {
            Spice spicePrefab = m_spicePrefab.Resolve();

            for (int i = 0; i < agentObject.Spices.Count; i++)
            {
                Spice spice = agentObject.Spices[i];

                // Spices match by Id, not by reference. A prefab that does not resolve makes every
                // slot fail.
                if (spicePrefab != null && spice.Id == spicePrefab.Id)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion Methods
}
