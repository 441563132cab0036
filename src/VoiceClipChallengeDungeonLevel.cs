/*
 * Picks the current challenge card's voice clip for the level the challenge's dungeon is on.
 */
using UnityEngine;

public class VoiceClipChallengeDungeonLevel : VoiceClipRef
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

         Dungeon dungeon = challenge.Dungeon;
         if (dungeon == null)
         {
            return null;
         }
         
         // The last level uses its own clip even when the per-level array has an entry for it.
         // Otherwise the level index picks from the array: index 1 with three clips returns
         // element 1, and index 5 returns null.
         if (dungeon.IsOnLastLevel)
         {
            return challengeCard.LastDungeonLevelVoiceClip;
         }

         int levelIndex = dungeon.LevelIndex;
         if (levelIndex >= 0 && levelIndex < challengeCard.DungeonLevelVoiceClips.Length)
         {
            return challengeCard.DungeonLevelVoiceClips[levelIndex];
         }

         return null;
      }
   }
}
