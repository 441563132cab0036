/*
 * Wraps a serialized, inspector-hidden NodeCanvas blackboard boolean that DiscardOnComplete reads.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class EncounterCardActivationConfig : CardActivationConfig
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_discardOnComplete = new BBParameter<bool>();

    public bool DiscardOnComplete { get { return m_discardOnComplete.value; } }
}
