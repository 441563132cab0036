/*
 * Resolves a voice clip that belongs to one card. The card comes from the current encounter, and
 * the clip id is the single string in the active voice parameters.
 */
using UnityEngine;

//------------------------------------------------
// <summary>
// Voice clips which are specific to a card can be played via this wrapper.
// </summary>
//------------------------------------------------
public class VoiceClipCardBespoke : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         Encounter encounter = Encounter.Instance;
         if (encounter == null)
         {
            return null;
         }
         
         Card card = encounter.Card;
         if (card == null)
         {
            return null;
         }
         
         object[] parameters = Voice.Instance.ActiveParams;
         if (parameters == null || parameters.Length != 1)
         {
            return null;
         }
         
         string bespokeClipId = parameters[0] as string;
         // A null or empty id returns no clip, so GetBespokeVoiceClip is only called here with a
         // non-empty id.
         if (string.IsNullOrEmpty(bespokeClipId))
         {
            return null;
         }

         return card.GetBespokeVoiceClip(bespokeClipId);
      }
   }
}
