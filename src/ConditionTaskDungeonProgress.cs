using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Name( "Dungeon Level" )]
public class ConditionTaskDungeonProgress : ConditionTask
{
	#region Enums

	/// <summary>
	/// The different comparisons we can do against the dungeon level
	/// </summary>
	public enum DungeonProgress
	{
		/// <summary>
		/// If we are on the first level of the dungeon
		/// </summary>
		First,

		/// <summary>
		/// If we are on a specific level using the index variable
		/// </summary>
		UseIndex,

		/// <summary>
		/// If we are on the last level of the dungeon
		/// </summary>
		Last
	}

	#endregion // Enums

	#region Variables

	/// <summary>
	/// How the dungeon progression should be checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public DungeonProgress m_dungeonProgress;

	/// <summary>
	/// The level the dungeon needs to be on to check for true
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public int m_index;

	#endregion // Variables

	#region Properties

	/// <summary>
	/// Gets the information of what will be checked for in 'OnCheck'
	/// </summary>
	protected override string info
	{
		get
		{
			if ( m_dungeonProgress == DungeonProgress.UseIndex )
			{
				return "currently on dungeon level " + m_index;
			}
			// Prints the enum name, as in "currently on the Last dungeon level".
			return "currently on the " + m_dungeonProgress + " dungeon level";
		}
	}

	#endregion // Properties

	#region Methods

	/// <summary>
	/// Check to see if the condition has been met or not
	/// </summary>
	protected override bool OnCheck()
	{
		// a shorter reference to the dungeon
		Dungeon dungeon = Challenge.Instance.Dungeon;
		int dungeonLevel = dungeon.LevelIndex;

		switch ( m_dungeonProgress )
		{
			// check if we are on the first level
			case DungeonProgress.First:
			{
				// Level indices start at 0, so First means index 0. m_index counts from 0 too, so
				// m_index = 2 means the third level.
				return dungeonLevel == 0;
			}

			// check if we are on the level we specified
			case DungeonProgress.UseIndex:
			{
				return dungeonLevel == m_index;
			}

			// check if we are on the last level
			case DungeonProgress.Last:
			{
				DungeonSize size = dungeon.Size;
				// A dungeon without a size never counts as being on its last level.
				return size != null && size.IsOnLastLevel( a_dungeon: dungeon, a_mapSlotRunningTotal: dungeon.MapSlotRunningTotal );
			}

			// if we end up here then throw an exception
			default:
			{
				// Reached only for serialized values outside the enum.
				throw new ArgumentOutOfRangeException();
			}
		}
	}

	/// <summary>
	/// Check that this can be evaluated
	/// </summary>
	/// <returns>True if 'OnCheck' will pass, false otherwise</returns>
	protected override bool OnCheckPossibility()
	{
		// Possibility uses the same test as the check, so the condition is only possible while it
		// already holds.
		return OnCheck();
	}

	#endregion // Methods
}
