/*
 * Returns the map-unlock voice clip of the highest challenge tier that is available for the
 * current profile.
 */
using UnityEngine;

public class VoiceClipChallengeTierUnlock : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         ChallengeManager challengeManager = ChallengeManager.Instance;
         if (challengeManager == null)
         {
            return null;
         }
         
         ChallengeSet challengeSet = challengeManager.ChallengeSet;
         if (challengeSet == null)
         {
            return null;
         }
         
         // The challenge set decides which tier counts as available, using the profile's challenge
         // data. A null tier ends the lookup with no clip.
         ChallengeTier highestAvailableTier = challengeSet.GetHighestAvailableTier(ProfileManager.Instance.Profile.ChallengeData);
         if (highestAvailableTier == null)
         {
            return null;
         }

         return highestAvailableTier.ChallengeMapUnlockVoiceClip;
      }
   }
}
