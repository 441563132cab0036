/*
 * Applies or reverts m_defenceOffset on the defence stat of each equipped card that passes
 * ConditionTaskKnightsHelm.CheckCard against m_ignore. It queues one SetOffset step per card and
 * ends when Sequence reports that the steps have finished.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Knight's Helm MetaModifier"), Category("Bespoke")]
public class KnightsHelmMetaModifierTask : ActionTask
{
	[SerializeField, HideInInspector] public ModeType m_mode;
	[SerializeField, HideInInspector] public BBParameter<int> m_defenceOffset = new BBParameter<int>();
	[SerializeField, HideInInspector] public BBParameter<List<CardLink>> m_ignore = new BBParameter<List<CardLink>>();
	protected override void OnExecute()
	{
		base.OnExecute();
		IStatModSource statModSource = null;
		if (ownerSystem is IStatModSource ownerStatModSource)
		{
			statModSource = ownerStatModSource.StatModSource;
		}

		List<ISequencable> sequencables = new List<ISequencable>();
		foreach (EquipmentCard equippedItem in Player.Instance.InventoryData.EquippedCards)
		{
			if (ConditionTaskKnightsHelm.CheckCard(equippedItem, m_ignore))
			{
				if (equippedItem.Equipment is DefenceEquipmentRef defenceEquipmentRef)
				{
					float statOffset = defenceEquipmentRef.Stat.GetOffset();
					if (m_mode == ModeType.Apply)
					{
						statOffset += m_defenceOffset.value;
					}
					else if (m_mode == ModeType.Revert)
					{
						statOffset -= m_defenceOffset.value;
					}
					// The offset is computed from the stat's current value now, and the step
					// applies it when the sequence runs.
					ModifiableFloatStat.SetOffsetSequencable sequencable = new ModifiableFloatStat.SetOffsetSequencable(defenceEquipmentRef.Stat, statOffset, statModSource);
					sequencables.Add(sequencable);
				}
			}
		}
		// OnOffsetsApplied, and with it EndAction, is the sequence's completion callback.
		Sequence.Begin(sequencables, OnOffsetsApplied);
	}
	private void OnOffsetsApplied()
	{
		EndAction();
	}
	public enum ModeType
	{
		Apply,
		Revert
	}
}
