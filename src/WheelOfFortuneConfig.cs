/*
 * Supplies spin sounds as an inspector-set array, each entry pairing an effect name with a
 * duration.
 */
using System;
using UnityEngine;

public class WheelOfFortuneConfig : MonoBehaviour
{
    [Serializable]
    public class SpinSoundConfig
    {
        public string effect;
        public float duration;
    }

    [SerializeField]
    private SpinSoundConfig[] m_spinSounds;

    public SpinSoundConfig[] SpinSounds { get { return m_spinSounds; } }
}
