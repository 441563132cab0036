/*
 * Plays an audio mixer snapshot as a timed effect. When enabled it calls Play after a random delay
 * between the two delay fields, or at once when both are zero or less. Play wraps the named
 * snapshot in a SoundMixerSnapshotEffect and hands it to the SoundManager. Disabling cancels any
 * pending Play and removes the effect.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundMixerSnapshotEffectController : EffectController
{
  [SerializeField]
  private AudioMixer m_mixer;

  [SerializeField]
  private string m_snapshot;

  [SerializeField]
  private float m_duration;

  [SerializeField]
  private float m_delayMin;

  [SerializeField]
  private float m_delayMax;

  [SerializeField]
  private float m_fadeInDuration;

  [SerializeField]
  private float m_fadeOutDuration;

  private SoundMixerSnapshotEffect m_effect;

  public bool emit
  {
    set
    {
      // Any assignment, true or false, removes the effect from the SoundManager.
      Stop();
    }
  }

  public override bool IsDone
  {
    get
    {
      // Stays false until Play has created an effect, so a controller still waiting out its delay
      // is never done.
      return m_effect != null && !m_effect.IsPlaying && base.IsDone;
    }
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    if(m_delayMin > 0 || m_delayMax > 0)
    {
      float delay = UnityEngine.Random.Range(m_delayMin, m_delayMax);
      Invoke("Play", delay);
    }
    else
    {
      Play();
    }
  }

  protected override void OnDisable()
  {
    // Cancels a Play still scheduled by Invoke, so it cannot fire after the controller is
    // disabled.
    CancelInvoke();

    if (m_effect != null)
    {
      Stop();
      m_effect = null;
    }

    base.OnDisable();
  }

  private void Play()
  {
    AudioMixerSnapshot snapshot = m_mixer.FindSnapshot(m_snapshot);
    m_effect = new SoundMixerSnapshotEffect(snapshot, m_duration, m_fadeInDuration, m_fadeOutDuration);

    // The effect is stored even when no snapshot of that name exists, but it is only registered
    // with the SoundManager when one was found.
    if (snapshot != null)
    {
      SoundManager manager = SoundManager.Instance;
      if (manager)
      {
        manager.Add(m_effect);
      }
    }
  }

  private void Stop()
  {
    SoundManager manager = SoundManager.Instance;
    if (manager)
    {
      manager.Remove(m_effect);
    }
  }

  public override EffectController.EffectChannel Channel()
  {
    return EffectChannel.Audio;
  }
}
