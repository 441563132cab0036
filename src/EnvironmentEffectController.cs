using System;
using UnityEngine;

// ReSharper disable once CheckNamespace

/// <summary>
/// Shows the extra environment effects of a scene (mist, ambient particles, ...) only while the graphics
/// settings allow them (GeneralQualitySettings sets EnableEnvironmentEffect).
/// </summary>
public class EnvironmentEffectController : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Shared by every controller, so one setting covers all scenes.
    /// </summary>
    private static bool m_enableEnvironmentEffect = true;
    #endregion

    #region Serialized Fields

    /// <summary>
    /// The effects shown only while environment effects are enabled.
    /// </summary>
    [SerializeField] private GameObject[] m_effects = new GameObject[0];
    #endregion

    #region Events

    /// <summary>
    /// When the setting changes.
    /// </summary>
    private static event Action EnableChanged;
    #endregion

    #region Static Properties

    public static bool EnableEnvironmentEffect
    {
        get { return m_enableEnvironmentEffect; }
        set
        {
            // Notifies every enabled controller, even when the value is unchanged.
            m_enableEnvironmentEffect = value;
            EnableChanged?.Invoke();
        }
    }
    #endregion

    #region Unity Callbacks
    /// <summary>
    /// Applies the current setting on enable, since changes made while disabled were not received.
    /// </summary>
    private void OnEnable()
    {
        EnableChanged += UpdateEffects;
        UpdateEffects();
    }

    private void OnDisable()
    {
        EnableChanged -= UpdateEffects;
    }
    #endregion

    private void UpdateEffects()
    {
        foreach (GameObject effect in m_effects)
        {
            // Every entry in m_effects must be set; a null entry throws here.
            effect.SetActive(m_enableEnvironmentEffect);
        }
    }
}
