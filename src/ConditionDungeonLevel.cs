/*
 * Checks the current challenge's dungeon for either a specific level index or the last level.
 */
using UnityEngine;

public class ConditionDungeonLevel : Condition
{
	public enum LevelCheckType
	{
		Index,
		Last
	}

	[SerializeField]
	private LevelCheckType m_levelCheckType;

	[SerializeField]
	private int m_levelIndex;

	public override bool Check()
	{
		Dungeon dungeon = Challenge.Instance.Dungeon;
		switch (m_levelCheckType)
		{
		case LevelCheckType.Index:
			// Index mode is an exact match against m_levelIndex.
			return dungeon.LevelIndex == m_levelIndex;
		case LevelCheckType.Last:
			return dungeon.IsOnLastLevel;
		default:
			// Unhandled check types throw.
			throw new System.NotImplementedException();
		}
	}
}
