/*
 * Picks one random eligible combat spawner card, runs m_cardTask on it and ends with that task's
 * success. An eligible card is an enemy-team monster card that is not Brimstone rarity, whose
 * spawner prefab is not a goal spawner and has no elite or boss template. With no candidates the
 * task ends with failure. Tasks exposes m_cardTask and its nested tasks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Heroic Sacrifice"), Category("Bespoke")]
public class HeroicSacrificeTask : ActionTask, ITaskHolder
{
	[SerializeField, HideInInspector]
	public ActionTaskCard m_cardTask;
	protected override void OnExecute()
	{
		List<Card> candidates = new List<Card>();

		foreach (SpawnerCard spawnerCard in Encounter.CombatSpawnerCards)
		{
			if (spawnerCard is MonsterCard monsterCard)
			{
				if (monsterCard.Team != TeamType.Enemy)
				{
					continue;
				}

				if (monsterCard.Rarity == CardRarity.Brimstone)
				{
					continue;
				}

				if (monsterCard.AISpawnerPrefab is AISpawnerGoal)
				{
					continue;
				}

				if (monsterCard.AISpawnerPrefab.Templates.Any((AISpawner.Template t) => { return t.Ref.Class == AIClassType.Elite || t.Ref.Boss; }))
				{
					continue;
				}

				candidates.Add(monsterCard);
			}
		}
		if (candidates.Count == 0)
		{
			EndAction(false);
			return;
		}
		// The int overload of Range excludes the upper bound, so index runs from 0 to Count - 1.
		int index = UnityEngine.Random.Range(0, candidates.Count);
		m_cardTask.ExecuteAction(Agent.Make(candidates[index]), blackboard, nestedBlackboards, (bool s) => { EndAction(s); });
	}
	public IEnumerable<Task> Tasks
	{
		get
		{
			if (m_cardTask != null)
			{
				yield return m_cardTask;

				foreach (Task task in GetTasks(m_cardTask))
					yield return task;
			}
		}
	}
}
