/*
 * Asset that pairs an audio clip with a subtitle link and an array of timed, named triggers. Its
 * subtitle text is looked up in the shared voice-over string library.
 */
using System;
using UnityEngine;

//------------------------------------------------
// <summary>
// Voice clip asset which triggers itself with animation events
// </summary>
//------------------------------------------------
public class VoiceClipTriggers : ScriptableObject, IStringLibraryOwner 
{
   [Serializable]
   public class Trigger
   {
      /// <summary>
      /// Each trigger pairs a time with a name. VoiceClipExplicit passes these to the voice system
      /// only when the array is not empty.
      /// </summary>
      public float Time;
      public string Name;
   }

   //------------------------------------------------------------------------
   // IStringLibraryOwner

   public StringLibrary StringLibrary { get { return VOStringLibrary.Instance; } }

   public AudioClip Audio;
   public StringLink Subtitle;
   public Trigger[] Triggers;
}
