/*
 * Returns the deal voice clip of the current challenge's card. It gives null when no challenge
 * instance exists or the challenge has no card.
 */
using UnityEngine;

public class VoiceClipChallengeDeal : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         Challenge challenge = Challenge.Instance;
         if (challenge == null)
         {
            return null;
         }
         
         ChallengeCard challengeCard = challenge.ChallengeCard;
         if (challengeCard == null)
         {
            return null;
         }

         return challengeCard.DealVoiceClip;
      }
   }
}
