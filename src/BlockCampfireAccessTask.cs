/*
 * Sets or clears the challenge-wide campfire-access block flag according to the serialized mode,
 * then ends the action at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Block Campfire Access")]
public class BlockCampfireAccessTask : ActionTask
{
	public enum Mode
	{
		Block,
		Unblock,
	}

	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public Mode m_mode;

	protected override string info
	{
		get
		{
			// Adds the chosen mode to the node summary shown in the graph editor.
			string t = base.info + "\nMode: " + m_mode;
			return t;
		}
	}

	protected override void OnExecute()
	{
		switch (m_mode)
		{
			case Mode.Block: { Challenge.Instance.BlockCampfireAccess = true; } break;
			case Mode.Unblock: { Challenge.Instance.BlockCampfireAccess = false; } break;
		}

		EndAction();
	}
}
