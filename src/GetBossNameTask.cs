/*
 * Looks up a boss's short and long names for a creature type and group index, and stores both in
 * blackboard parameters.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;

[Name("Get Boss Name")]
public class GetBossNameTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<CreatureType> m_creatureType = new BBParameter<CreatureType>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_groupIndex = new BBParameter<int>();
    [SerializeField, HideInInspector]
	public BBParameter<StringLink> m_shortName = new BBParameter<StringLink>();
    [SerializeField, HideInInspector]
    public BBParameter<StringLink> m_longName = new BBParameter<StringLink>();

    protected override string info
    {
        get
        {
            return "Get Boss Name for " + m_creatureType + " - " + m_groupIndex;
        }
    }

    protected override void OnExecute()
    {
        StringLink shortName;
        StringLink longName;
        // Both out values are written to the blackboard right after the call, whatever they hold.
        BossNames.Instance.GetCreatureName(m_creatureType.value, m_groupIndex.value, out shortName, out longName);
        m_shortName.value = shortName;
        m_longName.value = longName;

        EndAction();
    }
}
