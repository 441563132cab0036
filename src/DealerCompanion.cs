/*
 * Registers an optional voice group with the voice system while enabled, and treats a voice clip
 * as its own when HasParent on the group's transform reports the clip's transform.
 */
using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class DealerCompanion : MonoBehaviour
{
	[SerializeField]
	public VoiceGroup m_voiceGroup; //could be null

    private void OnEnable()
    {
      if (Voice.Instance != null && m_voiceGroup != null)
			  Voice.Instance.Add(m_voiceGroup);
    }

    private void OnDisable()
    {
      if (Voice.Instance != null && m_voiceGroup != null)
			Voice.Instance.Remove(m_voiceGroup);

  }

    public bool IsVoiceOf(IVoiceClip a_voiceClip)
    {
      return (m_voiceGroup != null && a_voiceClip != null && m_voiceGroup.transform.HasParent(a_voiceClip.transform) == true);

    }

}
