/*
 * Picks a companion's line for the current combat encounter. The companion is the single active
 * voice parameter, and the encounter's card gives the clip for that companion at the combat
 * encounter's companion voice index.
 */
using UnityEngine;

public class VoiceClipCompanionEncounter : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         CombatEncounter combatEncounter = CombatEncounter.Instance;
         if (combatEncounter == null)
         {
            return null;
         }
         
         // When companion voice is suppressed, no clip is returned, and the voice parameters are
         // never read.
         if (combatEncounter.SuppressCompanionVoice)
         {
            return null;
         }
         
         Player player = Player.Instance;
         if (player == null)
         {
            return null;
         }
         
         object[] parameters = Voice.Instance.ActiveParams;
         if (parameters == null || parameters.Length != 1)
         {
            return null;
         }
         
         Companion companion = parameters[0] as Companion;
         // ReferenceEquals tests only the raw reference and skips any overloaded equality
         // operator.
         if (ReferenceEquals(companion, null))
         {
            return null;
         }
         
         Encounter encounter = Encounter.Instance;
         if (encounter == null)
         {
            return null;
         }
         
         EncounterCard encounterCard = encounter.Card as EncounterCard;
         if (encounterCard == null)
         {
            return null;
         }
         
         return encounterCard.GetCompanionVoiceClip(companion, combatEncounter.CompanionVoiceIndex);
      }
   }
}
