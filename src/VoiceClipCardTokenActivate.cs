/*
 * Returns the activate clip for the token owner passed as the only active voice parameter.
 */
using UnityEngine;

public class VoiceClipCardTokenActivate : VoiceClipRef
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
         
         TokenOwner tokenOwner = parameters[0] as TokenOwner;
         if (tokenOwner == null)
         {
            return null;
         }
         
         // A Card component on the owner takes precedence even if its clip is null. Only owners
         // without one fall back to their shard's activate clip.
         Card card = tokenOwner.GetComponent<Card>();
         if (card != null)
         {
            return card.TokenActivateVoiceClip;
         }

         if (tokenOwner.Shard != null)
         {
            return tokenOwner.Shard.ShardActivateVoiceClip;
         }

         return null;
      }
   }
}
