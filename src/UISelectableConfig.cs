/*
 * Serializable settings bundle for a selection: a proxy config, selection category, context texts
 * and title parameters, a hide-confirm flag, and press-hold timings defaulting to 0.5 and 0.25.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UISelectableConfig
{
    public UISelectableConfig Proxy;
    public SelectionCategory SelectionCategory;

    public string SelectContextText;
    public string SelectContextTitle;
    public string CancelContextText;
    public bool HideConfirmButton;

    public string[] SelectContextTitleParams = new string[0];

    public float PressHoldInitDelay = 0.5f;
    public float PressHoldDelay = 0.25f;
}
