/*
 * Returns the success voice clip of the adventure card passed as the only active voice parameter.
 * Any other parameter count or type gives null.
 */
using UnityEngine;

public class VoiceClipAdventureSuccess : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         object[] parameters = Voice.Instance.ActiveParams;
         if (parameters == null || parameters.Length != 1)
         {
            return null;
         }
         
         AdventureCard adventureCard = parameters[0] as AdventureCard;
         if (adventureCard == null)
         {
            return null;
         }

         return adventureCard.SuccessVoiceClip;
      }
   }
}
