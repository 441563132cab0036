/*
 * Edits a thief's equipment card, gold and food by running up to three nested action tasks in a
 * fixed chain: equipment, then gold, then food. For each configured task it loads the current
 * field into a temporary agent from EventManager, runs the task, and copies the agent's value back
 * in the completion callback before starting the next step; an unset task skips straight to its
 * callback. The action ends only after the food step finishes, or at once when no thief agent is
 * bound. The info text and Tasks enumeration expose the nested tasks.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using Fentera;

[Name("Modify Thief Data Agent")]
[Category("Modifiers")]
public class ModifyThiefDataAgentTask : ActionTask<ThiefDataAgent>, ITaskHolder
{
	[SerializeField, HideInInspector]
	public ActionTask<CardAgent> m_modifyEquipmentAction;

	[SerializeField, HideInInspector]
	public ActionTask<IntAgent> m_modifyGoldTask;

	[SerializeField, HideInInspector]
	public ActionTask<IntAgent> m_modifyFoodTask;

	/// <summary>
	/// Builds a multi-line summary with one line per configured nested task.
	/// </summary>
	protected override string info
	{
		get
		{
			string info = "Modify Thief Data";

			if(m_modifyEquipmentAction != null)
			{
				info += "\nEquipment: " + m_modifyEquipmentAction.summaryInfo;
			}

			if(m_modifyGoldTask != null)
			{
				info += "\nGold: " + m_modifyGoldTask.summaryInfo;
			}

			if(m_modifyFoodTask != null)
			{
				info += "\nFood: " + m_modifyFoodTask.summaryInfo;
			}

			return info;
		}
	}

    protected override void OnExecute()
	{
		ThiefDataAgent thiefAgent = agentObject;
		if(thiefAgent != null)
		{
			ModifyEquipment(thiefAgent.Get());
		}
		else
		{
			OnModificationsComplete();
		}
	}

	void ModifyEquipment(CombatObjectiveThief.ThiefData a_thiefData)
	{
		if(m_modifyEquipmentAction != null)
		{
			CardAgent cardAgent = EventManager.GetAgent<CardAgent>();
			cardAgent.Set(a_thiefData.EquipmentCard);
			// The callback ignores the task's status, so the chain continues whether the nested
			// task succeeded or failed.
			m_modifyEquipmentAction.ExecuteAction(Agent.Make(cardAgent), s => OnModifyEquipment(a_thiefData, cardAgent));
		}
		else
		{
			OnModifyEquipment(a_thiefData, null);
		}
	}

	void OnModifyEquipment(CombatObjectiveThief.ThiefData a_thiefData, CardAgent a_cardAgent)
	{
		if(a_cardAgent != null)
		{
			// A result that is not an EquipmentCard becomes null through the as cast.
			a_thiefData.EquipmentCard = a_cardAgent.Get() as EquipmentCard;
		}
		ModifyGold(a_thiefData);
	}

	void ModifyGold(CombatObjectiveThief.ThiefData a_thiefData)
	{
		if(m_modifyGoldTask != null)
		{
			IntAgent intAgent = EventManager.GetAgent<IntAgent>();
			intAgent.Set(a_thiefData.Gold);
			m_modifyGoldTask.ExecuteAction(Agent.Make(intAgent), s => OnModifyGold(a_thiefData, intAgent));
		}
		else
		{
			OnModifyGold(a_thiefData, null);
		}
	}

	void OnModifyGold(CombatObjectiveThief.ThiefData a_thiefData, IntAgent a_intAgent)
	{
		if(a_intAgent != null)
		{
			a_thiefData.Gold = a_intAgent.Get();
		}
		ModifyFood(a_thiefData);
	}

	void ModifyFood(CombatObjectiveThief.ThiefData a_thiefData)
	{
		if(m_modifyFoodTask != null)
		{
			IntAgent intAgent = EventManager.GetAgent<IntAgent>();
			intAgent.Set(a_thiefData.Food);
			m_modifyFoodTask.ExecuteAction(Agent.Make(intAgent), s => OnModifyFood(a_thiefData, intAgent));
		}
		else
		{
			OnModifyFood(a_thiefData, null);
		}
	}

	void OnModifyFood(CombatObjectiveThief.ThiefData a_thiefData, IntAgent a_intAgent)
	{
		if(a_intAgent != null)
		{
			a_thiefData.Food = a_intAgent.Get();
		}
		OnModificationsComplete();
	}

	void OnModificationsComplete()
	{
		EndAction();
	}

	/// <summary>
	/// Yields each nested task followed by the tasks it holds, in equipment, gold, food order.
	/// </summary>
	public IEnumerable<Task> Tasks
	{
		get
		{
			if(m_modifyEquipmentAction != null) {
				yield return m_modifyEquipmentAction;
				foreach(Task task in Task.GetTasks(m_modifyEquipmentAction)) {
					yield return task;
				}
			}

			if(m_modifyGoldTask != null) {
				yield return m_modifyGoldTask;
				foreach(Task task in Task.GetTasks(m_modifyGoldTask)) {
					yield return task;
				}
			}

			if(m_modifyFoodTask != null) {
				yield return m_modifyFoodTask;
				foreach(Task task in Task.GetTasks(m_modifyFoodTask)) {
					yield return task;
				}
			}
		}
	}
}
