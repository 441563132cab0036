/*
 * Holds one color per colorblind mode and returns the one for the current general setting, falling
 * back to the default Color when there is no settings manager or the mode matches none of the
 * three cases.
 */
using System;
using Fentera.Settings;
using Fentera.Settings.Models;
using UnityEngine;

[Serializable]
public struct ColorblindMapping
{
    public Color Color;
    public Color Color_RedGreen;
    public Color Color_BlueGreen;

    public Color GetCurrentColor()
    {
        if (SettingsManager.Instance)
        {
            ColorBlindMode mode = SettingsManager.Instance.GeneralSettings.ColorBlind;
            switch (mode)
            {
                case ColorBlindMode.Off:
                    return Color;
                case ColorBlindMode.RedGreen:
                    return Color_RedGreen;
                case ColorBlindMode.BlueGreen:
                    return Color_BlueGreen;
            }
        }
        return Color;
    }
}
