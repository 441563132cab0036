/*
 * A NodeCanvas action that sets Challenge.Instance.WinGoldToken from the m_winToken blackboard
 * value, then ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Gold Token")]
[Category("Challenge")]
public class SetGoldTokenTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_winToken = new BBParameter<bool>();

	protected override void OnExecute()
	{
		Challenge.Instance.WinGoldToken = m_winToken.value;

		EndAction();
	}
}
