/*
 * Adds m_amount to the dungeon's wheel difficulty offset and ends with success. The change builds
 * up: with the default of 1, running the task twice raises the offset by 2.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Wheel Spin Difficulty Offset")]
[Category("Wheel")]
public class WheelSpinDifficultyTask : ActionTask
{
	public WheelSpinDifficultyTask()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		Challenge.Instance.Dungeon.WheelDifficultyOffset += (int)this.m_amount;
		base.EndAction(new bool?(true));
	}

	protected override string info
	{
		get
		{
			return "Offset Spin Difficulty " + this.m_amount;
		}
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_amount = 1;
}
