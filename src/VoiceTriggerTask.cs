/*
 * Posts a voice trigger with the configured string parameter and ends immediately, without waiting
 * for any playback.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Voice Trigger")]
public class VoiceTriggerTask : ActionTask
{
	public VoiceTriggerTask()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		// The parameter's current value is read at execute time and passed as the only element of
		// the argument array.
		Voice.Instance.PostTrigger((Voice.Trigger)this.m_voiceTrigger, new object[]
		{
			this.m_voiceParam.value
		});
		base.EndAction();
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<Voice.Trigger> m_voiceTrigger = new BBParameter<Voice.Trigger>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<string> m_voiceParam = new BBParameter<string>();
}
