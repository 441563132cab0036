/*
 * Swaps the art behind a proxy UI atlas to match the style of the active controller. The static
 * Instance points at this component from Awake until OnDestroy, and enabling it subscribes to
 * active-device changes.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Fentera.Settings;

public class ControllerAtlasManager : MonoBehaviour
{
    [System.Serializable]
    public class AtlasMapping
    {
        public UIAtlas atlas;
        public InputDeviceStyle[] ids;
    }

    [SerializeField]
    private UIAtlas m_proxyAtlas;

    [SerializeField]
    private List<AtlasMapping> m_atlasMappings;

    private static ControllerAtlasManager m_instance;

    public static ControllerAtlasManager Instance {
        get { return m_instance; }
    }

	private void Awake()
	{
        m_instance = this;
	}

    private void OnDestroy() {
        InputManager.OnActiveDeviceChanged -= InputManagerOnOnActiveDeviceChanged;
        InputManager.OnDeviceAttached -= InputManagerOnOnActiveDeviceChanged;
        InputManager.OnDeviceDetached -= InputManagerOnOnActiveDeviceChanged;

        m_instance = null;
    }

	private void OnEnable()
	{
        InputManager.OnActiveDeviceChanged += InputManagerOnOnActiveDeviceChanged;
	}

    /// <summary>
    /// Settings may remap the style first. The first mapping that lists the style becomes the
    /// proxy's replacement, and false means no mapping lists it.
    /// </summary>
    private bool SetAtlas(InputDeviceStyle a_inputDeviceStyle) {
        SettingsManager settings = SettingsManager.Instance;
        if (settings != null) {
            a_inputDeviceStyle = settings.ControlSettings.GetOverrideInputDeviceStyle(a_inputDeviceStyle);
        }

        for (int i = 0; i < m_atlasMappings.Count; i++) {
            AtlasMapping atlasMapping = m_atlasMappings[i];
            for (int y = 0; y < atlasMapping.ids.Length; y++) {
                if (atlasMapping.ids[y] != a_inputDeviceStyle) continue;
                m_proxyAtlas.replacement = atlasMapping.atlas;
                return true;
            }
        }

        return false;
    }

    public void InputManagerOnOnActiveDeviceChanged(InputDevice a_inputDevice) {
        
        // Only controllers change the atlas. If their style has no mapping, the Unknown style is
        // tried; if that fails too, the current replacement stays.
        if (a_inputDevice.DeviceClass != InputDeviceClass.Controller) return;
        if (!SetAtlas(a_inputDevice.DeviceStyle)) {
            // Fall back on unknown controller
            SetAtlas(InputDeviceStyle.Unknown);
        }
    }

}
