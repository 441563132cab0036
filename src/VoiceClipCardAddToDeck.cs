/*
 * Returns the add-to-deck voice clip of the card in the first of exactly two active voice
 * parameters. The second parameter is not read here, and any other shape gives null.
 */
using UnityEngine;

public class VoiceClipCardAddToDeck : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         object[] parameters = Voice.Instance.ActiveParams;
         if (parameters == null || parameters.Length != 2)
         {
            return null;
         }
         
         Card card = parameters[0] as Card;
         if (card == null)
         {
            return null;
         }

         return card.AddToDeckVoiceClip;
      }
   }
}
