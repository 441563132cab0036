/*
 * Returns the splash screen's dealer voice clip while that screen exists and is visible, and null
 * otherwise.
 */
using UnityEngine;

public class VoiceClipChallengeSplash : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         if (SplashScreenUI.Instance != null && SplashScreenUI.Instance.IsVisible)
         {
            return SplashScreenUI.Instance.DealerVoiceClip;
         }

         return null;
      }
   }
}
