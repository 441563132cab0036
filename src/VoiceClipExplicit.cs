/*
 * Evaluate stores an asset path taken from the single active voice parameter and passes this
 * object to Voice.Instance.Play. Play then loads that VoiceClipTriggers asset from the "voice"
 * bundle, plays it on the shared voice source, hands over its triggers and shows its subtitle.
 * Stop halts the audio, coroutines and subtitle, and may return the dealer to idle. Play reads the
 * path that Evaluate stored, so Evaluate must run first.
 */
using System;
using System.Collections;
using UnityEngine;

//------------------------------------------------
// <summary>
// Play a voice clip explicitly in code. Load any arbitrary clip by passing the asset path relative to a bundle folder.
// </summary>
//------------------------------------------------
public class VoiceClipExplicit : MonoBehaviour, IVoiceClip
{
   //------------------------------------------------------------------------
   // IVoiceClip

   public bool IsPlaying { get { return Audio.isPlaying; } }
   public AudioSource Audio { get { return Voice.Instance.Source; } }
   public float Delay { get { return 0f; } }
   /// <summary>
   /// Id and Clips throw NotSupportedException, so callers must not read them on this clip.
   /// </summary>
   public string Id { get { throw new NotSupportedException(); } }
   public float TimeLeft
   {
      get
      {
         AudioSource audio = Audio;
         AudioClip clip = audio.clip;
         // Time left is clip length minus playback position. For example, a 4 s clip at 1.5 s
         // leaves 2.5 s, and with no clip the result is 0.
         return clip != null ? clip.length - audio.time : 0f;
      }
   }
   public VoiceClip.Clip[] Clips { get {throw new NotSupportedException();} set {throw new NotSupportedException();} }

   public VoiceClip.Priority ClipPriority { get { return VoiceClip.Priority.Immediate; } }
   
   public void Evaluate()
   {
      object[] parameters = Voice.Instance.ActiveParams;
      if (parameters == null || parameters.Length != 1)
      {
         return;
      }

      // The path is stored before it is checked, so a non-string or empty parameter still replaces
      // the path from an earlier call.
      m_clipAssetPath = parameters[0] as string;
      if (string.IsNullOrEmpty(m_clipAssetPath))
      {
         return;
      }
      
      Voice.Instance.Play(this);
   }

   public IEnumerator Play()
   {
      AudioSource audio = Audio;

      // The path must name a VoiceClipTriggers asset, not a bare AudioClip. If the load operation
      // is null, the coroutine ends without playing.
      AssetBundleLoadAssetOperation clipLoadOperation = AssetBundleManager.Instance.LoadAssetAsync<VoiceClipTriggers>("voice", m_clipAssetPath);
      if (clipLoadOperation == null)
      {
         yield break;
      }
      
      // The load is stepped inside this coroutine, so audio only starts once the asset is ready.
      while (clipLoadOperation.MoveNext())
      {
         yield return clipLoadOperation.Current;
      }
      
      m_currentClip = clipLoadOperation.GetAsset<VoiceClipTriggers>();
      if (m_currentClip == null)
      {
         yield break;
      }
      
      audio.clip = m_currentClip.Audio;
      audio.Play();
      
      if (m_currentClip.Triggers.Length > 0)
      {
         Voice.Instance.ProcessTriggers(m_currentClip, audio);
      }
      
      UIManager uiManager = UIManager.Instance;
      if (uiManager
      && uiManager.ShowSubs
      && UI2D.Instance
      && m_currentClip.Subtitle != null && m_currentClip.Subtitle.HasKey)
      {
         // play subtitle (synced to audio)
         UI2D.Instance.Subtitle.Show(m_currentClip.Subtitle, m_currentClip.StringLibrary, audio);
      }

      // TimeLeft is read after playback starts, so the coroutine waits until the audio ends.
      yield return new WaitForSeconds(TimeLeft);
   }

   public void Stop()
   {
      Audio.Stop();

      StopAllCoroutines();
      
      UI2D ui2d = UI2D.Instance;
      if (ui2d != null)
      {
         ui2d.Subtitle.Hide();
      }

      // if we were playing a clip then set current back
      if (m_currentClip != null)
      {
         // The dealer is sent to a random idle only if this clip had triggers and the dealer is
         // still in an Idle sub-state.
         if (m_currentClip.Triggers.Length > 0)
         {
            Dealer dealer = Dealer.Instance;
            if (dealer && dealer.IsInSubTag("Idle"))
            {
               dealer.PlayAnimation("Idle_Random");
            }
         }

         m_currentClip = null;
      }
   }

   public void LoadFromProfile()
   {
      
   }

   //------------------------------------------------------------------------
   // private

   Transform IVoiceClip.transform { get { return transform; } }

   /// <summary>
   /// Set when an asset loads and cleared by Stop. While it is null, Stop skips the dealer reset.
   /// </summary>
   VoiceClipTriggers m_currentClip;
   /// <summary>
   /// Path set by Evaluate and loaded by Play.
   /// </summary>
   string m_clipAssetPath;
}
