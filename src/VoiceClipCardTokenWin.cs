/*
 * Returns the token-win voice clip of the card passed as the only active voice parameter. A
 * missing, extra or non-card parameter gives null.
 */
using UnityEngine;

public class VoiceClipCardTokenWin : VoiceClipRef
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
         
         Card card = parameters[0] as Card;
         if (card == null)
         {
            return null;
         }

         return card.TokenWinVoiceClip;
      }
   }
}
