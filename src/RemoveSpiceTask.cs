/*
 * Destroys spices of one prefab across the map's layout slots, optionally limited to a column, a
 * row, or one position taken from a Vector2. The info text mirrors the filter in force. Validate
 * flags spice prefabs that carry effect controllers. The two holder methods expose the resolved
 * spice prefab, so tasks held inside it can be found through this task.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Remove Spice (LEGACY)")]
[Category("Map")]
public class RemoveSpiceTask : ActionTask, ITaskHolderProxy {
    [SerializeField, HideInInspector]
    public BBParameter<Vector2> m_position;

    /// <summary>
    /// When set, only slots in the column given by the position's x are affected.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_checkPositionX = false;

    /// <summary>
    /// When set, only slots in the row given by the position's y are affected. Setting both limits
    /// removal to the slots matching both.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_checkPositionY = false;

    [SerializeField, HideInInspector]
    public SpiceLink m_spicePrefab = new SpiceLink();

    protected override string info
    {
        get
        {
            Spice spicePrefab = m_spicePrefab.Resolve();
            string infoString = "Remove all spice";
            infoString += "\n" + (spicePrefab != null ? spicePrefab.ToString() : "*SELECT SPICE*");
            if (m_checkPositionX && m_checkPositionY) {
                // With both flags the whole position is shown, for example "(3, 5)".
                infoString += "\n<b>in position </b>" + (m_position.isNone ? "<b>*SELECT VECTOR2*</b>" : m_position.ToString());
            }
            else if (m_checkPositionX) {
                infoString += "\n<b>in column </b>";
                if (m_position.isNone) {
                    infoString += "<b>*SELECT VECTOR2*</b>";
                }
                else {
                    // A blackboard-bound position shows its variable name plus ".X". A literal one
                    // shows just its x, so (3, 5) reads "in column 3".
                    if (m_position.useBlackboard) {
                        infoString += m_position + "<b>.X</b>";
                    }
                    else {
                        infoString += "<b>" + m_position.value.x + "</b>";
                    }
                }
            }
            else if (m_checkPositionY) {
                infoString += "\n<b>in row </b>";
                if (m_position.isNone) {
                    infoString += "<b>*SELECT VECTOR2*</b>";
                }
                else {
                    if (m_position.useBlackboard) {
                        infoString += m_position + "<b>.Y</b>";
                    }
                    else {
                        infoString += "<b>" + m_position.value.y + "</b>";
                    }
                }
            }

            return infoString;
        }
    }

    protected override void OnExecute() {
        Map map = Map.Instance;
        List<MapLayoutSlot> slots = map.MapLayout.Slots;
        Spice spicePrefab = m_spicePrefab.Resolve();

        for (int index = 0; index < slots.Count; index++) {
            MapLayoutSlot slot = slots[index];
            // Skip slots outside the selected column or row
            if (!m_position.isNone) {
                // Since && binds tighter than ||, a slot is skipped when it fails any filter that
                // is switched on.
                if (m_checkPositionX && !slot.InColumn(m_position.value.x) ||
                    m_checkPositionY && !slot.InRow(m_position.value.y)) {
                    continue;
                }
            }

            // The resolved prefab is passed along, so each slot is left to match its own spices
            // against it.
            slot.DestroySpices(spicePrefab);
        }

        EndAction(true);
    }

    public override string Validate() {
        string baseValidate = base.Validate();
        Spice spicePrefab = m_spicePrefab.Resolve();
        if (spicePrefab != null) {
            // Passing true also finds controllers on inactive children.
            EffectController[] effectControllers = spicePrefab.GetComponentsInChildren<EffectController>(true);
            if (effectControllers.Length > 0) {
                // This message replaces the base validation result rather than being added to it.
                return "Node " + node.ID + ": '" + name + "' -> RemoveSpiceTask's spice prefab (" + spicePrefab +
                       ") contains EffectControllers! " +
                       "Replace SFX with AmbientController and remove ParticleEffectController.'";
            }
        }

        return baseValidate;
    }

    /// <summary>
    /// Yields nothing when the spice link does not resolve.
    /// </summary>
    public IEnumerable<ITaskHolder> GetTaskHolders() {
        Spice spicePrefab = m_spicePrefab.Resolve();
        if (spicePrefab != null) {
            yield return spicePrefab;
        }
    }

    /// <summary>
    /// Yields the same resolved prefab as GetTaskHolders, viewed as a proxy.
    /// </summary>
    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies() {
        Spice spicePrefab = m_spicePrefab.Resolve();
        if (spicePrefab != null) {
            yield return spicePrefab;
        }
    }
}
