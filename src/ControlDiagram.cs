/*
 * Shows one diagram of the input controls, and labels, shows or hides each ControlDiagramElement
 * below it to match the current bindings. Init runs once from Awake: it collects the elements
 * through the overridable PopulateControlElements and then calls Refresh. OnEnable subscribes to
 * InControl's attach, detach and active-device events and refreshes again after initialisation, so
 * any of those events redraws the diagram while it is active. Refresh branches on the serialized
 * control method. The keyboard path shows elements and updates their buttons. The controller path
 * clears every element and shows again only those matched to bound combat actions. Names added
 * through AddHighlight and AddHidden, and emptied by ClearModifiers, dim or remove entries on the
 * next refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using InControl;
using Fentera;

public class ControlDiagram : MonoBehaviour
{
	/// <summary>
	/// Only the Controller value takes the controller refresh path; every other value takes the
	/// keyboard path.
	/// </summary>
	[SerializeField]
	private UserInputControl.ControlMethod m_controlMethod;

	/// <summary>
	/// Styles for which Supports returns true; ControlDiagramManager picks a diagram for a
	/// controller by testing these.
	/// </summary>
	[SerializeField]
	private InControl.InputDeviceStyle[] m_deviceStyles;

    /// <summary>
    /// Filled by PopulateControlElements during Init; every refresh iterates this array.
    /// </summary>
    protected ControlDiagramElement[] m_controlElements;

    /// <summary>
    /// Set by Init; OnEnable refreshes only once this is true.
    /// </summary>
    private bool m_initialised;

    /// <summary>
    /// When non-empty, elements whose name is listed are drawn at alpha 1 and all others at 0.25.
    /// The keyboard path compares button names and the controller path compares PlayerAction names.
    /// Only Contains is used, so duplicate entries change nothing.
    /// </summary>
    private List<string> m_highlightedActions = new List<string>();
    /// <summary>
    /// Elements named here are cleared after their alpha is set, so hiding wins over highlighting.
    /// </summary>
    private List<string> m_hiddenActions = new List<string>();

	/// <summary>
	/// Linear search of the serialized styles; an empty array supports nothing.
	/// </summary>
	public bool Supports(InControl.InputDeviceStyle a_deviceStyle)
    {
        return m_deviceStyles.Contains(a_deviceStyle);
	}

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Handlers are attached on each enable and removed in OnDisable, so an inactive diagram does
    /// not redraw on device events.
    /// </summary>
    private void OnEnable()
    {
        InControl.InputManager.OnDeviceAttached += InputManager_OnActiveDeviceChanged;
        InControl.InputManager.OnDeviceDetached += InputManager_OnActiveDeviceChanged;
        InControl.InputManager.OnActiveDeviceChanged += InputManager_OnActiveDeviceChanged;
        if (m_initialised)
        {
            Refresh();
        }
    }

    private void OnDisable()
    {
        InControl.InputManager.OnDeviceAttached -= InputManager_OnActiveDeviceChanged;
        InControl.InputManager.OnDeviceDetached -= InputManager_OnActiveDeviceChanged;
        InControl.InputManager.OnActiveDeviceChanged -= InputManager_OnActiveDeviceChanged;
    }

    /// <summary>
    /// One handler serves all three events; the device argument is ignored because Refresh reads
    /// the current state again.
    /// </summary>
    private void InputManager_OnActiveDeviceChanged(InputDevice obj)
    {
        Refresh();
    }

    private void Init()
	{
		if (!m_initialised)
		{
			m_initialised = true;

            PopulateControlElements();

			Refresh();
        }
	}

    /// <summary>
    /// Gathers every ControlDiagramElement below this object, including inactive ones (the true
    /// argument). This matters because Clear deactivates elements. Subclasses may narrow the set.
    /// </summary>
    protected virtual void PopulateControlElements()
    {
        m_controlElements = GetComponentsInChildren<ControlDiagramElement>(true);
    }

    /// <summary>
    /// Also reachable from the inspector context menu for a manual redraw.
    /// </summary>
    [ContextMenu("Refresh")]
    private void Refresh()
    {
        if (m_controlMethod == UserInputControl.ControlMethod.Controller)
		{
			RefreshController();
		}
		else
		{
			RefreshKeyboard();
		}
	}

	/// <summary>
	/// Each element is activated first. Its child InputControlsButton, if any, then updates its
	/// display and supplies the name matched against the modifier lists. Elements without such a
	/// button are shown but keep whatever alpha they had.
	/// </summary>
	private void RefreshKeyboard()
	{
        foreach (ControlDiagramElement element in m_controlElements)
        {
            element.Display();
            InputControlsButton button = element.GetComponentInChildren<InputControlsButton>();
            if (button != null)
            {
                button.UpdateDisplay();

                // The enum name of the button, the same form AddHighlight and AddHidden store, so
                // the two sides compare equal.
                string name = button.Button.ToString();
                if (m_highlightedActions.Count > 0)
                {
                    if (m_highlightedActions.Contains(name))
                    {
                        element.SetAlpha(1f);
                    }
                    else
                    {
                        element.SetAlpha(0.25f);
                    }
                }
                else
                {
                    element.SetAlpha(1f);
                }

                if (m_hiddenActions.Count > 0 && m_hiddenActions.Contains(name))
                {
                    element.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Every element is hidden first, so only elements matched to an allowed action end up visible.
    /// For each combat action allowed for this control method, the controller binding is looked up
    /// and matched to an element. Bindings that match no element are skipped.
    /// </summary>
    protected virtual void RefreshController()
    {
        foreach (ControlDiagramElement element in m_controlElements)
        {
            element.Clear();
        }

        // With no input manager instance, all elements stay hidden.
        if (Fentera.InputManager.Instance != null)
        {
            List<PlayerAction> playerActions = Fentera.InputManager.Instance.CombatActionSet.Actions.ToList();

            foreach (PlayerAction action in playerActions)
            {
                if (PauseMenuControlRebind.IsAllowedAction(action.Name, m_controlMethod))
                {
                    UIInputBinding.Binding binding = UIManager.Instance.GetControllerBinding(action);

                    if (binding != null)
                    {
                        // Find the first control diagram element that matches this control
                        ControlDiagramElement element = m_controlElements.FirstOrDefault(c => (c.ControlType == binding.InputControlType));

                        // Otherwise look for an element that lists this control as a secondary control
                        if (element == null)
                        {
                            element = m_controlElements.FirstOrDefault(c => c.SecondaryControls.Contains(binding.InputControlType));
                        }

                        // If two actions resolve to the same element, the one later in the action
                        // set overwrites the label and alpha set by the earlier one.
                        if (element != null)
                        {
                            element.Refresh(action);
                            if (m_highlightedActions.Count > 0)
                            {
                                if (m_highlightedActions.Contains(action.Name))
                                {
                                    element.SetAlpha(1f);
                                }
                                else
                                {
                                    element.SetAlpha(0.25f);
                                }
                            }
                            else
                            {
                                element.SetAlpha(1f);
                            }

                            if (m_hiddenActions.Count > 0 && m_hiddenActions.Contains(action.Name))
                            {
                                element.Clear();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only empties the lists; the diagram is not redrawn until its next Refresh, such as on the
    /// next enable.
    /// </summary>
    public void ClearModifiers()
    {
        m_highlightedActions.Clear();
        m_hiddenActions.Clear();
    }

    /// <summary>
    /// Stores the enum name; nothing is redrawn until the next refresh.
    /// </summary>
    public void AddHighlight(InputButton a_button)
    {
        m_highlightedActions.Add(a_button.ToString());
    }

    public void AddHidden(InputButton a_button)
    {
        m_hiddenActions.Add(a_button.ToString());
    }
}
