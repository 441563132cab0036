/*
 * Copies the spice agent's card rarity into a blackboard variable. The variable is left unchanged
 * when there is no spice agent.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Get Rarity")]
public class GetSpiceRarityTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<CardRarity> m_target= new BBParameter<CardRarity>();

	#region ActionTask Messages
	protected override string info
	{
		get
		{
			return string.Format("Store {0} rarity in {1}", agentInfo, m_target);
		}
	}
		
	protected override void OnExecute () 
	{
		Spice spice = SpiceAgent;
		if (spice != null)
		{
			m_target.value = spice.Rarity;
		}
		EndAction();
	}
	#endregion
}
