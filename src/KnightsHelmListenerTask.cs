/*
 * Adjusts the defence stat offset of one equipment card, resolved from the agent CardLink, by
 * m_defenceOffset: it adds the offset in Apply mode and subtracts it in Revert mode. The owner's
 * stat-mod source is passed along when the owner provides one. The action ends in the SetOffset
 * callback, or at once when the link does not resolve to defence equipment.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Knight's Helm Listener"), Category("Bespoke")]
public class KnightsHelmListenerTask : ActionTask<CardLink>
{
	[SerializeField, HideInInspector]
	public ModeType m_mode;
	[SerializeField, HideInInspector]
	public BBParameter<int> m_defenceOffset = new BBParameter<int>();
	protected override void OnExecute()
	{
		DefenceEquipmentRef defenceEquipmentRef = null;
		CardLink cardLink = agentObject;
		if (cardLink != null)
		{
			if (cardLink.Resolve() is EquipmentCard itemCard && itemCard != null)
			{
				defenceEquipmentRef = itemCard.Equipment as DefenceEquipmentRef;
			}
		}
		if (defenceEquipmentRef != null)
		{
			IStatModSource statModSource = null;
			if (ownerSystem is IStatModSource ownerStatModSource)
			{
				statModSource = ownerStatModSource.StatModSource;
			}
			// The new offset builds on the stat's current offset, so Apply followed by Revert
			// cancels out.
			float statOffset = defenceEquipmentRef.Stat.GetOffset();
			if (m_mode == ModeType.Apply)
			{
				statOffset += m_defenceOffset.value;
			}
			else if (m_mode == ModeType.Revert)
			{
				statOffset -= m_defenceOffset.value;
			}
			// EndAction waits for the SetOffset callback.
			defenceEquipmentRef.Stat.SetOffset(statOffset, (Agent a) => 
			{
				OnComplete();
			}, statModSource);
		}
		else
		{
			OnComplete();
		}
	}
	private void OnComplete()
	{
		EndAction();
	}
	public enum ModeType
	{
		Apply,
		Revert
	}
}
