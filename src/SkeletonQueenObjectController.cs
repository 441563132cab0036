/*
 * When the object resets, resets the AI's spawner if that spawner is an AISpawnerGoal, and does
 * nothing otherwise.
 */
using UnityEngine;

public class SkeletonQueenObjectController : ObjectController
{
	protected override void OnObjectReset()
	{
		AI ai = GetComponent<AI>();
		if (ai != null)
		{
			AISpawner spawner = ai.Spawner;
			if (spawner != null)
			{
				AISpawnerGoal spawnGoal = ai.Spawner as AISpawnerGoal;
				if (spawnGoal != null)
				{
					spawnGoal.Reset();
				}
			}
		}
	}
}
