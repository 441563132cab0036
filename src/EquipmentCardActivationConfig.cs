/*
 * Wraps a serialized, inspector-hidden NodeCanvas blackboard boolean that ForceEquip reads.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class EquipmentCardActivationConfig : CardActivationConfig
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_forceEquip = new BBParameter<bool>();

    public bool ForceEquip { get { return m_forceEquip.value; } }
}
