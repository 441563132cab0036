/*
 * Keeps at most one of several ControlDiagrams active, chosen from the current input device. Awake
 * deactivates all of them and selects one for the active device. After that, InControl
 * active-device changes and device-class changes from the game's input manager both lead to
 * SetControlDiagram. A controller gets the first diagram whose styles include the device style,
 * after any override from the settings; if none matches, the fallback diagram is shown. Clear,
 * Hide and Highlight forward modifier changes to every diagram, active or not, so a later switch
 * shows the same modifiers.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;
using Fentera;
using Fentera.Settings;

public class ControlDiagramManager : MonoBehaviour
{
	[SerializeField]
    private ControlDiagram m_kbMouseDiagram;

	[SerializeField]
	private ControlDiagram[] m_controlDiagrams;

	[SerializeField]
	private ControlDiagram m_fallbackDiagram;

	private ControlDiagram m_currentDiagram;

    /// <summary>
    /// Yields the controller diagrams in array order, then the keyboard/mouse diagram, then the
    /// fallback; used only to broadcast modifier changes.
    /// </summary>
    private IEnumerable<ControlDiagram> Diagrams
    {
        get
        {
            foreach (var diagram in m_controlDiagrams)
            {
                yield return diagram;
            }

            yield return m_kbMouseDiagram;
            yield return m_fallbackDiagram;
            yield break;
        }
    }

	private void Awake()
	{
        foreach (var diagram in m_controlDiagrams)
        {
            diagram.gameObject.SetActive(false);
        }

        m_kbMouseDiagram.gameObject.SetActive(false);
		m_fallbackDiagram.gameObject.SetActive(false);

        // Picks the initial diagram; OnEnable then selects again from the device class and may
        // change this choice.
        InputManagerOnOnActiveDeviceChanged(InControl.InputManager.ActiveDevice);
    }

	private void OnEnable()
	{
		InControl.InputManager.OnActiveDeviceChanged += InputManagerOnOnActiveDeviceChanged;
		Fentera.InputManager.OnInputDeviceClassChanged += OnInputChanged;

		OnInputChanged(Fentera.InputManager.ActiveDeviceClass);
	}

	private void OnDisable()
	{
		InControl.InputManager.OnActiveDeviceChanged -= InputManagerOnOnActiveDeviceChanged;
		Fentera.InputManager.OnInputDeviceClassChanged -= OnInputChanged;
	}

	/// <summary>
	/// Also unsubscribes here; removing a handler that is not attached has no effect on a C# event.
	/// </summary>
	private void OnDestroy()
	{
		InControl.InputManager.OnActiveDeviceChanged -= InputManagerOnOnActiveDeviceChanged;
		Fentera.InputManager.OnInputDeviceClassChanged -= OnInputChanged;
	}

	/// <summary>
	/// Any non-controller class shows the keyboard/mouse diagram. The controller class defers to
	/// InControl's active device, so its style can still choose the diagram.
	/// </summary>
	private void OnInputChanged(InputDeviceClass a_deviceClass)
	{
		if (a_deviceClass == InputDeviceClass.Controller)
		{
			InputManagerOnOnActiveDeviceChanged(InControl.InputManager.ActiveDevice);
		}
		else
		{
			SetControlDiagram(m_kbMouseDiagram);
		}
	}

    private void InputManagerOnOnActiveDeviceChanged(InputDevice a_inputDevice)
    {
        if (a_inputDevice.DeviceClass == InputDeviceClass.Controller)
        {
			if (!SetController(a_inputDevice.DeviceStyle))
			{
				SetControlDiagram(m_fallbackDiagram);
			}
        }
        else
        {
			SetControlDiagram(m_kbMouseDiagram);
        }
    }

	/// <summary>
	/// The first match wins, so if two diagrams list the same style, the one earlier in the array
	/// is used. Returns false when none matches, and the caller then uses the fallback.
	/// </summary>
	private bool SetController(InputDeviceStyle a_inputDeviceStyle)
	{
		SettingsManager settingsManager = SettingsManager.Instance;
		if (settingsManager != null)
		{
            // The style returned by the control settings, not the detected one, is compared
            // against the diagrams.
            a_inputDeviceStyle = settingsManager.ControlSettings.GetOverrideInputDeviceStyle(a_inputDeviceStyle);
		}

		foreach (ControlDiagram diagram in m_controlDiagrams)
		{
			if (diagram.Supports(a_inputDeviceStyle))
			{
				SetControlDiagram(diagram);
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Passing the current diagram is a no-op, so repeated events do not toggle it. When switching,
    /// the old diagram is deactivated (running its OnDisable) and the new one activated, and its
    /// OnEnable refreshes it.
    /// </summary>
    private void SetControlDiagram(ControlDiagram a_newDiagram)
    {
        if (m_currentDiagram == a_newDiagram)
        {
            return;
        }

        if (m_currentDiagram != null)
        {
            m_currentDiagram.gameObject.SetActive(false);
            m_currentDiagram = null;
        }

        m_currentDiagram = a_newDiagram;

        if (m_currentDiagram != null)
        {
            m_currentDiagram.gameObject.SetActive(true);
        }
    }

    public void Clear()
    {
        foreach (var diagram in Diagrams)
        {
            diagram.ClearModifiers();
        }
    }

    public void Hide(InputButton a_button)
    {
        foreach (var diagram in Diagrams)
        {
            diagram.AddHidden(a_button);
        }
    }

    public void Highlight(InputButton a_button)
    {
        foreach (var diagram in Diagrams)
        {
            diagram.AddHighlight(a_button);
        }

    }
}
