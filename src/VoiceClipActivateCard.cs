/*
 * Resolves to the activation voice clip of the last activated card, or nothing.
 */
using UnityEngine;

public class VoiceClipActivateCard : VoiceClipRef
{
    protected override IVoiceClip VoiceClip
    {
        get
        {
            return Card.LastActivatedCard == null ? null : Card.LastActivatedCard.ActivationVoiceClip;
        }
    }
};
