using System.Collections;
using UnityEngine;

/// <summary>
/// While enabled, it plays lightning flashes at random intervals and spawns a thunder effect after
/// a delay that matches sound travel time.
/// </summary>
public class LevelStorm : MonoBehaviour 
{
  [SerializeField]
  private Animation m_lightAnimation;

  [SerializeField]
  private EffectController m_effect;

  [SerializeField]
  private float m_distance = 1800.0f;

  [SerializeField]
  private float m_radius = 200.0f;

  [SerializeField]
  private float m_strikeMinTime = 6.0f;

  [SerializeField]
  private float m_strikeMaxTime = 30.0f;

  private string[] m_animNames;
  private Coroutine m_storm;

  private void Awake()
  {
    // Clip names are collected once so that each strike can pick a clip by random index.
    m_animNames = new string[m_lightAnimation.GetClipCount()];
    int index = 0;
    foreach (AnimationState state in m_lightAnimation)
    {
      m_animNames[index++] = state.name;
    }
  }

  private void OnEnable()
  {
    m_storm = StartCoroutine(Storm());
  }

  private void OnDisable()
  {
    StopCoroutine(m_storm);

    // Returns early when the animation or its object has already been destroyed.
    if (!m_lightAnimation || !m_lightAnimation.gameObject)
      return;

    Light light = m_lightAnimation.gameObject.GetComponent<Light>();
    if (light)
    {
      light.enabled = false;
    }
  }

  private IEnumerator Storm()
  {
    while (true)
    {
      // With the defaults, each wait lasts 6 to 30 seconds. Strikes start without being awaited,
      // so they can overlap.
      yield return new WaitForSeconds(Random.Range(m_strikeMinTime, m_strikeMaxTime));
      StartCoroutine(Stike());
    }
  }

  private IEnumerator Stike()
  {
    // With the defaults the distance is 1600 to 2000, so the effect spawns about 4.7 to 5.9
    // seconds after the flash.
    float strikeDistance = m_distance + Random.Range(-m_radius, m_radius);
    float speedOfSound = 340.29f;
    float soundDelay = strikeDistance / speedOfSound;

    // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
    m_lightAnimation.Play(m_animNames[Random.Range(0, m_animNames.Length)]);

    yield return new WaitForSeconds(soundDelay);

    ObjectUtils.Instantiate(m_effect, transform);
  }
}
