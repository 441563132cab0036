/*
 * Returns the zoom voice clip of the top card in the 3D UI's card-zoom container. It gives null
 * when the UI, the zoom view or the top card is absent.
 */
using UnityEngine;

public class VoiceClipCardZoom : VoiceClipRef
{
   protected override IVoiceClip VoiceClip
   {
      get
      {
         UI3D ui3d = UI3D.Instance;
         if (ui3d == null)
         {
            return null;
         }
         
         if (ui3d.CardZoom == null)
         {
            return null;
         }

         Card card = ui3d.CardZoom.Container.TopCard;
         if (card == null)
         {
            return null;
         }

         return card.ZoomVoiceClip;
      }
   }
}
