/*
 * Holds one pendulum material per pendulum colorblind mode and returns the one for the current
 * setting, falling back to Off when there is no settings manager or the mode matches none of the
 * three cases.
 */
using Fentera.Settings;
using UnityEngine;

[System.Serializable]
public struct ColorblindPendulumMaterialMapping
{
    public Material Off;
    public Material BlueYellow;
    public Material BlueRed;

    public Material GetCurrentMaterial()
    {
        if (SettingsManager.Instance)
        {
            var mode = SettingsManager.Instance.GeneralSettings.ColorBlindPendulum;
            switch (mode)
            {
                case Fentera.Settings.Models.ColorBlindModePendulum.Off:
                    return Off;
                case Fentera.Settings.Models.ColorBlindModePendulum.BlueYellow:
                    return BlueYellow;
                case Fentera.Settings.Models.ColorBlindModePendulum.BlueRed:
                    return BlueRed;
            }
        }
        return Off;
    }
}
