using System.Collections;
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Next Dungeon Level")]
[Category("Dungeon")]
public class NextDungeonLevelTask : ObservableTask, IKeywordOwner, ITransitionCardTask
{
	/// <summary>
	/// This delegate is used on the "QA cheat" that will move the player up a level when pressing a given key.
	/// The purpose for that delegate is to replace this behaviour when an event is started at a certain floor
	/// for script debugging purposes.
	/// </summary>
	public delegate IEnumerator NextDungeonLevelDelegate();

	public override ICameraProperties Camera
	{
		get { return CardCamera.Instance.MapCamera; }
	}

	// Methods
	protected override IEnumerator Setup()
	{
		yield return StartCoroutine(base.Setup());

		Dungeon dungeon = Challenge.Instance.Dungeon;
		// The rest of the task runs in OnEndLevel once the dungeon finishes ending the level.
		dungeon.EndLevel(OnEndLevel);
	}

	private void OnEndLevel(Dungeon a_dungeon, Dungeon.MapLayoutBuildData a_mapLayoutBuildData)
	{
		// Null build data means no further level is built, so the task completes directly.
		if (a_mapLayoutBuildData != null)
		{
			a_dungeon.NextLevel(a_mapLayoutBuildData, Complete);
		}
		else
		{
			Complete();
		}
	}

	private void Complete()
	{
		StartCoroutine(EndObservableTask());
	}

	private IEnumerator EndObservableTask()
	{
		// The camera must transition out before EndAction, or the next task could start mid-blend.
		yield return StartCoroutine(TransitionCameraOut());

		EndAction();
	}

	// IKeywordOwner implementation
	public IEnumerable<Keyword> Keywords
	{
		get
		{
			yield return Keyword.Exit;
		}
	}
}
