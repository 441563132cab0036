/*
 * Graph action that increments or decrements Challenge.Instance.DisableCampfire according to
 * m_mode and then ends at once, so an Apply later paired with a Revert restores the previous
 * count.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Name("Disable Campfire")]
public class DisableCampfireTask : ActionTask
{
	public enum Mode
	{
		Apply,
		Revert
	}

	[SerializeField]
	[HideInInspector]
	public Mode m_mode;

	protected override string info
	{
		get
		{
			string text = base.info;
			text = text + "\nMode: " + m_mode;
			return text;
		}
	}

	protected override void OnExecute()
	{
		switch (m_mode)
		{
		case Mode.Apply:
			Challenge.Instance.DisableCampfire++;
			break;
		case Mode.Revert:
			Challenge.Instance.DisableCampfire--;
			break;
		default:
			// Throws before EndAction, so an unknown mode never ends the task.
			throw new NotSupportedException();
		}
		EndAction();
	}
}
