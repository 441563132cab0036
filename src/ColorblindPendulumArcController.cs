/*
 * Keeps the sibling PendulumArc's three materials matched to the pendulum colorblind setting,
 * applying them on enable and again on each settings change while enabled.
 */
using Fentera.Settings;
using UnityEngine;

[RequireComponent(typeof(PendulumArc))]
public class ColorblindPendulumArcController : MonoBehaviour
{
    [SerializeField]
    private ColorblindPendulumMaterialMapping m_hugeSuccess;
    [SerializeField]
    private ColorblindPendulumMaterialMapping m_success;
    [SerializeField]
    private ColorblindPendulumMaterialMapping m_hugeFailure;

    private void OnEnable()
    {
        // Applied before subscribing so the arc is set even without a settings manager, in which
        // case the Off materials are used.
        OnSettingsChanged();

        if (SettingsManager.Instance != null)
        {
            SettingsManager.Instance.OnSettingsChanged += OnSettingsChanged;
        }
    }

    private void OnDisable()
    {
        if (SettingsManager.Instance != null)
        {
            // Unsubscribes so a disabled component stops reacting to settings changes.
            SettingsManager.Instance.OnSettingsChanged -= OnSettingsChanged;
        }
    }

    private void OnSettingsChanged()
    {
        PendulumArc pendulumArc = GetComponent<PendulumArc>();
        pendulumArc.SetMaterials(m_hugeSuccess.GetCurrentMaterial(), m_success.GetCurrentMaterial(), m_hugeFailure.GetCurrentMaterial());
    }
}
