/*
 * Stores the number of killed enemies of the chosen creature type, read from the combat stats
 * singleton, in a blackboard int.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Combat Stats")]
[Name("Get Enemies Killed Count by CreatureType")]
public class GetEnemiesKilledByCreatureTypeTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<CreatureType> m_creatureType = new BBParameter<CreatureType>();

	[SerializeField, HideInInspector]
	public BBParameter<int> m_target = new BBParameter<int>();

	protected override void OnExecute()
	{
		// Starts at 0, so the target is set to zero when no combat stats instance exists.
		var killCount = 0;
		var combatStats = CombatStats.Instance;
		if (combatStats != null)
		{
			killCount = combatStats.GetNumEnemyKilledByCreatureType(m_creatureType.value);
		}

		m_target.value = killCount;

		EndAction();
	}
}
