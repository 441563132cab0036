/*
 * Shows the encounter detail UI for the configured detail type, or hides it when m_visible is
 * false, then finishes in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Display Encounter UI")]
[Category("UI")]
public class DisplayEncounterUITask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<EncounterDetailUI.EncounterDetailType> m_encounterDetailType = new BBParameter<EncounterDetailUI.EncounterDetailType>();
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_visible = new BBParameter<bool>();

    protected override void OnExecute()
    {
        base.OnExecute();

        if(m_visible.value)
        {
            // The detail type matters only when showing; hiding ignores it.
            EncounterDetailUI.Instance.Show(m_encounterDetailType);
        }
        else
        {
            EncounterDetailUI.Instance.Hide();
        }

        EndAction();
    }
}
