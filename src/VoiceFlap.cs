/*
 * Drives a mouth animation from the voice audio source. Each frame it measures the RMS loudness of
 * the latest output samples and averages it over the last eight frames. That average, scaled by
 * the level boost, sets the normalized time of a state on its own animator layer. The layer has
 * full weight while enabled and zero weight when disabled.
 */
using System.Collections;
using UnityEngine;

//------------------------------------------------
// <summary>
// This component drives a mouth animation using the live RMS from the voice audio source
// Behaviour is:
// - override flapping state
// - drive flapping speed from sound amplitude
// </summary>
//------------------------------------------------
public class VoiceFlap : MonoBehaviour
{
   const int skipFrames    = 1;
   const int windowSize    = 512;
   const int ringBuffer    = 8;
   int m_ringIndex         = 0;

   [SerializeField] private int m_drivenLayerIndex = 1;
   [SerializeField] private Animator m_drivenAnimator;
   [SerializeField] private string m_drivenStateName;
   [SerializeField] private float m_levelBoost;

   AudioSource m_audioSource;
   float[] m_samples    = new float[windowSize];
   float[] m_rmsRing    = new float[ringBuffer];
   
   IEnumerator Start()
   {
      while (Voice.Instance == null)
      {
         yield return null;
      }
      
      // The source is looked up only once the voice singleton exists. Until then, Update writes
      // zeros into the ring.
      m_audioSource = Voice.Instance.GetComponent<AudioSource>();
   }

   void OnEnable()
   {
      for (int clearIndex = 0; clearIndex < ringBuffer; ++clearIndex)
      {
         m_rmsRing[clearIndex] = 0f;
      }
      
      m_drivenAnimator.SetLayerWeight(m_drivenLayerIndex, 1f);
   }

   void OnDisable()
   {
      m_drivenAnimator.SetLayerWeight(m_drivenLayerIndex, 0f);
   }

   void Update()
   {
      // calc rms
      float rms = 0f;
      if (m_audioSource && m_audioSource.isPlaying)
      {
         // get data
         m_audioSource.GetOutputData(m_samples, 0);

         float mean = 0f;
         for (int sampleIndex = 0; sampleIndex < windowSize; sampleIndex += 1)
         {
            mean += m_samples[sampleIndex] * m_samples[sampleIndex];
         }
         // RMS is the square root of the mean squared sample. For example, 512 samples all at 0.5
         // give 0.5.
         rms = Mathf.Sqrt(mean / windowSize);
      }

      // smooth and clamp rms
      m_rmsRing[m_ringIndex++] = rms;
      m_ringIndex %= ringBuffer;

      float smoothedRMS = 0f;
      for (int rmsIndex = 0; rmsIndex < ringBuffer; ++rmsIndex)
      {
         // Each entry is divided by the ring size, so one loud frame of 0.8 among seven silent
         // frames averages to 0.1.
         smoothedRMS += m_rmsRing[rmsIndex] / ringBuffer;
      }
      
      // set animation
      m_drivenAnimator.Play(m_drivenStateName, m_drivenLayerIndex, smoothedRMS * m_levelBoost);
   }
}
