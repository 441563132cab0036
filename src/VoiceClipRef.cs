/*
 * Base class for voice clips that choose a concrete IVoiceClip when used. The abstract VoiceClip
 * property supplies it, and every interface member is forwarded to it.
 */
using System.Collections;
using UnityEngine;

public abstract class VoiceClipRef : MonoBehaviour, IVoiceClip
{
   //------------------------------------------------------------------------
   // IVoiceClip

   public AudioSource Audio { get { return VoiceClip.Audio; } }
   public bool IsPlaying { get { return VoiceClip.IsPlaying; } }
   public string Id { get { return VoiceClip.Id; } }
   public float Delay { get { return VoiceClip.Delay; } }
   public float TimeLeft { get { return VoiceClip.TimeLeft; } }
   /// <summary>
   /// Subclasses resolve the clip again on every access, so it can change between calls and can be
   /// null. Evaluate and LoadFromProfile skip a null clip.
   /// </summary>
   protected abstract IVoiceClip VoiceClip { get; }
   public VoiceClip.Clip[] Clips { get { return VoiceClip.Clips; } set { VoiceClip.Clips = value; } }
   public VoiceClip.Priority ClipPriority { get { return VoiceClip.ClipPriority; } }
   
   public void Evaluate()
   {
      IVoiceClip voiceClip = VoiceClip;
      if (voiceClip != null)
      {
         // The clip is resolved once into a local, so profile data loads into the same instance
         // that is then evaluated.
         LoadFromProfile(voiceClip);
         voiceClip.Evaluate();
      }
   }

   public IEnumerator Play()
   {
      return VoiceClip.Play();
   }

   public void Stop()
   {
      VoiceClip.Stop();
   }

   public void LoadFromProfile()
   {
      IVoiceClip voiceClip = VoiceClip;
      LoadFromProfile(voiceClip);
   }

   private void LoadFromProfile(IVoiceClip a_clip)
   {
      if (a_clip != null)
      {
         a_clip.LoadFromProfile();
      }
   }

   Transform IVoiceClip.transform { get { return transform; } }
}
