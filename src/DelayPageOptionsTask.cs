/*
 * Sets how long an EncounterTree delays the next page's options, then ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Encounter")]
[Name("Set Page Options Delay")]
public class DelayPageOptionsTask : ActionTask {
    [SerializeField, HideInInspector]
    public BBParameter<float> m_delay = new BBParameter<float>(0.5f);

    protected override string info {
        get {
            return string.Format("Delay Page Options by {0}", m_delay);
        }
    }

    protected override void OnExecute() {
        // Outside an EncounterTree the cast yields null and nothing is set.
        EncounterTree encounterTree = ownerSystem as EncounterTree;
        if(encounterTree != null) {
            encounterTree.SetNextPageDelay(m_delay.value);
        }
        EndAction();
    }
}
