/*
 * Resolves to the start voice clip of the AdventureCard passed as the only parameter of the
 * trigger being posted; any other parameter shape yields no clip.
 */
using UnityEngine;

public class VoiceClipAdventureStart : VoiceClipRef
{
    protected override IVoiceClip VoiceClip
    {
        get
        {
            var activeParams = Voice.Instance.ActiveParams;
            if (activeParams == null || activeParams.Length != 1)
                return null;

            var adventureCard = activeParams[0] as AdventureCard;
            if (adventureCard == null)
                return null;

            return adventureCard.StartVoiceClip;
        }
    }
};
