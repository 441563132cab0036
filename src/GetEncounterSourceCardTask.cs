/*
 * Stores the running encounter's source in a blackboard card link; a source that is not a Card
 * yields a link built from null.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Get Encounter Source (Card)")]
public class GetEncounterSourceCardTask : GetEncounterSourceTask
{
	#region Fields

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_target = new BBParameter<CardLink>();

	#endregion

	protected override void ProcessEncounterSource(IEncounterSource a_encounterSource)
	{
		m_target.value = new CardLink(a_encounterSource as Card);
	}
}
