/*
 * Returns a companion's inspire voice clip. It walks from the companion passed as the single
 * active voice parameter to its AI component, then to that AI's spawner, then to the spawner's
 * companion card.
 */
using UnityEngine;

public class VoiceClipCompanionInspire : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         // get parameters
         object[] parameters = Voice.Instance.ActiveParams;
         if (parameters == null || parameters.Length != 1)
         {
            return null;
         }
         
         Companion companion = parameters[0] as Companion;
         // ReferenceEquals compares the raw reference and bypasses Unity's overloaded ==, which
         // also treats destroyed objects as null.
         if (ReferenceEquals(companion, null))
         {
            return null;
         }
         
         AI ai = companion.GetComponent<AI>();
         if (ReferenceEquals(ai, null))
         {
            return null;
         }
         
         AISpawner spawner = ai.Spawner;
         if (ReferenceEquals(spawner, null))
         {
            return null;
         }
         
         CompanionCard card = spawner.Card as CompanionCard;
         if (ReferenceEquals(card, null))
         {
            return null;
         }
         
         // Brimstone-rarity cards use their own inspire clip. Every other rarity uses the standard
         // one.
         if (card.Rarity == CardRarity.Brimstone)
         {
            return card.BrimstoneInspireVoiceClip;
         }

         return card.InspireVoiceClip;
      }
   }
}
