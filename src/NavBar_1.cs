/*
 * Generic navigation bar that owns two serialized control sets, one for controllers and one for
 * keyboard/mouse, and keeps active only the set that matches the active input device class. Start
 * subscribes to device-class changes and selects the initial set. It then assigns itself as Parent
 * of every control in both sets and refreshes them; OnDestroy unsubscribes. The bar counts as
 * needed when the base title rule holds or any control of the current set has an active
 * GameObject, which ties bar visibility to the controls' own show/hide logic in Refresh.
 */
using System.Collections.Generic;

using InControl;

using UnityEngine;

/// <summary>
/// Represents the navagation bar.
/// </summary>
public abstract class NavBar<T> : NavBar where T : NavBarControlSet
{
    #region Fields

    [SerializeField]
    private T m_controllerControlSet = null;
    [SerializeField]
    private T m_kmControlSet = null;

    /// <summary>
    /// Built lazily from whichever of the two sets are assigned and then cached, so it can hold
    /// zero, one or two entries.
    /// </summary>
    private T[] m_controlSets = null;

    private T m_currentControlSet = null;

    #endregion
    #region Properties

    public T ControlSet { get { return m_currentControlSet; } }
    public T[] ControlSets
    {
        get
        {
            if (m_controlSets == null)
            {
                var list = new List<T>();

                if (m_controllerControlSet != null)
                {
                    list.Add(m_controllerControlSet);
                }

                if (m_kmControlSet != null)
                {
                    list.Add(m_kmControlSet);
                }

                m_controlSets = list.ToArray();
            }

            return m_controlSets;
        }
    }

    public bool AllControlsHidden
    {
        get
        {
            T controlSet = ControlSet;

            // Check if any control is active.
            foreach (NavBarControl control in controlSet.AllControls)
            {
                if (control.gameObject.activeSelf)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Controls hide themselves by deactivating their GameObject, so activeSelf is the signal read
    /// here.
    /// </summary>
    protected override bool IsNeeded
    {
        get
        {
            if (base.IsNeeded)
            {
                return true;
            }

            if (ControlSet != null)
            {
                T controlSet = ControlSet;

                // Check if any control is active.
                foreach (NavBarControl control in controlSet.AllControls)
                {
                    if (control.gameObject.activeSelf)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    #endregion
    #region Methods

    protected override void Start()
    {
        Fentera.InputManager.OnInputDeviceClassChanged += OnControlSchemeChanged;
        ChangeControlSet(Fentera.InputManager.ActiveDeviceClass);

        base.Start();

        // Refresh all controls in all control sets.
        foreach (T controlSet in ControlSets)
        {
            foreach (NavBarControl control in controlSet.AllControls)
            {
                // NavBarButton.OnSelected reads Parent to substitute the selection bar's last
                // hovered object, so it is assigned here for the controls of both sets.
                control.Parent = this;
                control.Refresh();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Fentera.InputManager.OnInputDeviceClassChanged -= OnControlSchemeChanged;
    }

    private void OnControlSchemeChanged(InputDeviceClass a_deviceClass)
    {
        ChangeControlSet(a_deviceClass);
    }

    private void ChangeControlSet(InputDeviceClass a_deviceClass)
    {
        switch (a_deviceClass)
        {
            // Any device class other than Controller maps to the keyboard/mouse set.
            default:
                m_currentControlSet = m_kmControlSet;
                break;
            case InputDeviceClass.Controller:
                m_currentControlSet = m_controllerControlSet;
                break;
        }

        foreach (T controlSet in ControlSets)
        {
            // If the chosen set field is null, this deactivates every set and the refresh below is
            // skipped.
            controlSet.gameObject.SetActive(controlSet == ControlSet);
        }

        if (ControlSet != null)
        {
            foreach (NavBarControl control in ControlSet.AllControls)
            {
                control.Refresh();
            }
        }
    }

    #endregion
}
