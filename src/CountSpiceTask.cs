/*
 * Counts the spices on every map layout slot whose Id matches the linked spice prefab and writes
 * the total to a blackboard integer. An optional Vector2 filter limits the scan to one column, one
 * row or one position, chosen by the two check flags, and the editor summary text mirrors the same
 * choices. Validate rejects a prefab that is missing or that carries EffectController components.
 * The two enumerators expose the prefab to task holder queries.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine;

[Name("Count Spice")]
[Category("Map")]
public class CountSpiceTask : ActionTask, ITaskHolderProxy
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_amount;

    [SerializeField]
    [HideInInspector]
    public BBParameter<UnityEngine.Vector2> m_position;

    [SerializeField]
    [HideInInspector]
    public bool m_checkPositionX;

    [SerializeField]
    [HideInInspector]
    public bool m_checkPositionY;

    [SerializeField]
    [HideInInspector]
    public SpiceLink m_spicePrefab = new SpiceLink();

    /// <summary>
    /// Builds the editor summary: the prefab name, then the filter chosen by the two flags, then
    /// the target integer. A blackboard-bound vector shows only its variable name, so '.X' or '.Y'
    /// is appended to say which component is used. A literal vector shows the number itself.
    /// </summary>
    protected override string info { get { Spice prefab = this.m_spicePrefab.Resolve();
                                       string info = "Count all " + (prefab == null ? "*SELECT SPICE*" : prefab.ToString());
                                       if (m_checkPositionX && m_checkPositionY) {
                                           info += "\n<b>in position </b>" + (this.m_position.isNone ? "<b>*SELECT VECTOR2*</b>" : this.m_position.ToString());
                                       } else if (m_checkPositionX) {
                                           info += "\n<b>in column </b>";
                                           if (m_position.isNone)
                                               info += "<b>*SELECT VECTOR2*</b>";
                                           else
                                               if (m_position.useBlackboard)
                                               info += m_position.ToString() + "<b>.X</b>";
                                           else
                                               info += "<b>" + m_position.value.x.ToString() + "</b>";
                                       } else if (m_checkPositionY) {
                                           info += "\n<b>in row </b>";
                                           if (m_position.isNone)
                                               info += "<b>*SELECT VECTOR2*</b>";
                                           else if (m_position.useBlackboard)
                                               info += m_position.ToString() + "<b>.Y</b>";
                                           else
                                               info += "<b>" + m_position.value.y.ToString() + "</b>";
                                       }
                                       info += "\n" + (!m_amount.isNone ? m_amount.ToString() : "*SELECT BB INTEGER*");
                                       return info;
                                     } }

    protected override void OnExecute() {
        int amount = 0;
        Map map = Map.Instance;
        List<MapLayoutSlot> slots = map.MapLayout.Slots;
        Spice prefab = this.m_spicePrefab.Resolve();
        // With both flags set, a slot must match both column and row. With neither set, every slot
        // is counted. When the vector parameter is unset, the filter is skipped whatever the flags
        // say.
        for(int i = 0; i < slots.Count; ++i) {
            MapLayoutSlot current = slots[i];
            if (!m_position.isNone) {
                if ((m_checkPositionX && !current.InColumn(m_position.value.x)) ||
                    (m_checkPositionY && !current.InRow(m_position.value.y))) {
                    continue;
                }
            }

            for (int j = 0; j < current.Spices.Count; ++j) {
                // Matching is by Id, so every spice made from the same prefab counts. For example,
                // two matching spices in one slot and one in another give 3.
                if (current.Spices[j].Id == prefab.Id)
                    amount++;
            }
        }

        if (m_amount != null) {
            m_amount.value = amount;
        }

        EndAction(true);
    }

    /// <summary>
    /// Returns the first problem found, with the node ID and task name so it can be located. The
    /// base result is returned only when the prefab resolves and has no EffectController in its
    /// children, inactive ones included.
    /// </summary>
    public override string Validate() { string result = base.Validate();
                                        Spice spicePrefab = this.m_spicePrefab.Resolve();
                                        if (spicePrefab != null) {
                                            EffectController[] effectControllers = spicePrefab.GetComponentsInChildren<EffectController>(true);
                                            if (effectControllers.Length > 0) {
                                                return "Node " + node.ID + ": '" + name + "' -> CountSpiceTask's spice prefab (" + spicePrefab + ") contains EffectControllers! Replace SFX with AmbientController and remove ParticleEffectController.'";
                                            }
                                        } else {
                                            return "Node " + node.ID + ": '" + name + "' -> CountSpiceTask's spice prefab is null!";
                                        }

                                        return result; }

    /// <summary>
    /// Yields the resolved prefab as a task holder, or nothing when the link does not resolve.
    /// GetTaskHolderProxies does the same for the proxy interface.
    /// </summary>
    public IEnumerable<ITaskHolder> GetTaskHolders() {
        Spice spicePrefab = this.m_spicePrefab.Resolve();
        if (spicePrefab != null) {
            yield return spicePrefab;
        }
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies() {
        Spice spicePrefab = this.m_spicePrefab.Resolve();
        if (spicePrefab != null) {
            yield return spicePrefab;
        }
    }
}
