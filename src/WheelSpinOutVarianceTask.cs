/*
 * Adds m_amount to the dungeon's wheel spin-out variance offset and ends with success. The change
 * builds up: with the default of 1, running the task twice raises the offset by 2.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Wheel")]
[Name("Wheel Spin Out Variance Offset")]
public class WheelSpinOutVarianceTask : ActionTask
{
	public WheelSpinOutVarianceTask()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		Challenge.Instance.Dungeon.WheelOutVarianceOffset += (float)this.m_amount;
		base.EndAction(new bool?(true));
	}

	protected override string info
	{
		get
		{
			return "Offset Spin Out Variance " + this.m_amount;
		}
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<float> m_amount = 1f;
}
