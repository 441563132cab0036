/*
 * Holds the one live manager in a static field, and through it other code reaches the effect set,
 * the UI string library and the subtitle switch. A binding lookup for an InputButton first finds
 * its PlayerAction through the Fentera InputManager. It then walks that action's binding sources
 * and asks the UIInputBinding asset for display data. The device class in use decides between
 * controller data and keyboard/mouse data. On the keyboard/mouse side a mouse binding is preferred
 * over a key.
 */
using System.Collections.Generic;
using System.Linq;
using Fentera;
using InControl;
using UnityEngine;

// The UI's shared services: its effects (sounds and stings triggered by name), its string library, the
// subtitle switch, and the sprites and labels of the bindings of the player's actions.
public class UIManager : MonoBehaviour
{
    // The sprite of a keyboard key whose label carries the key's name
    public const string KeySpriteName = "key";

    #region Inspector
    [SerializeField]
    private EffectSet m_effectSet;

    [SerializeField]
    private LocalStringLibrary m_stringLibrary;

    [SerializeField]
    private UIInputBinding m_inputBinding;

    [SerializeField]
    private bool m_showSubs = true;
    #endregion Inspector

    /// <summary>
    /// Awake overwrites this and OnDestroy nulls it whatever it points at, so Instance follows the
    /// last manager to awake, and destroying any manager clears it.
    /// </summary>
    private static UIManager m_instance;

    public static UIManager Instance { get { return m_instance; } }

    // The string library of the UI's own texts
    public static LocalStringLibrary StringLibrary { get { return m_instance != null ? m_instance.m_stringLibrary : null; } }

    public bool ShowSubs { get { return m_showSubs; } set { m_showSubs = value; } }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void TriggerEffect(string a_effect, EffectContext? a_context = null)
    {
        if (!string.IsNullOrEmpty(a_effect) && m_effectSet != null)
        {
            m_effectSet.Trigger(a_effect, null, a_context);
        }
    }

    #region Bindings

    public static PlayerAction GetPlayerAction(InputButton a_button)
    {
        // Null when there is no InputManager, and then every InputButton lookup below also returns
        // null.
        return Fentera.InputManager.Instance != null ? Fentera.InputManager.Instance.GetPlayerAction(a_button) : null;
    }

    // The binding of the button on the device class in use
    public UIInputBinding.BindingData GetInputBinding(InputButton a_button)
    {
        // Only the Controller class picks controller data; every other device class falls back to
        // keyboard and mouse.
        return Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller ? GetControllerBinding(a_button) : GetKMBinding(a_button);
    }

    public UIInputBinding.BindingData GetControllerBinding(InputButton a_button)
    {
        PlayerAction action = GetPlayerAction(a_button);
        return action != null ? GetControllerBindingData(action) : null;
    }

    public UIInputBinding.BindingData GetControllerBindingData(PlayerAction a_action)
    {
        return FirstData<DeviceBindingSource>(a_action);
    }

    /// <summary>
    /// Unlike FirstData, this takes the first device source even when UIInputBinding has nothing
    /// for it, and it returns the Binding, not its data. a_action must not be null.
    /// </summary>
    public UIInputBinding.Binding GetControllerBinding(PlayerAction a_action)
    {
        DeviceBindingSource source = a_action.Bindings.OfType<DeviceBindingSource>().FirstOrDefault();
        return source != null ? m_inputBinding.GetBinding(source) : null;
    }

    // The mouse binding of the button, else its key binding
    public UIInputBinding.BindingData GetKMBinding(InputButton a_button)
    {
        PlayerAction action = GetPlayerAction(a_button);
        return action != null ? GetKMBinding(action) : null;
    }

    public UIInputBinding.BindingData GetKMBinding(PlayerAction a_action)
    {
        // For an action bound to both a mouse button and a key, this gives the mouse data; the key
        // is used only when no mouse source resolves.
        return GetMouseBinding(a_action) ?? GetKeyBinding(a_action);
    }

    public IEnumerable<UIInputBinding.BindingData> GetAllKMBinding(PlayerAction a_action)
    {
        // Keeps the sources in binding order, keys and mouse mixed, and drops those without data.
        // ToList runs the query once.
        return a_action.Bindings.Where(b => b is KeyBindingSource || b is MouseBindingSource)
                                .Select(b => m_inputBinding.GetBindingData(b)).Where(d => d != null).ToList();
    }

    public UIInputBinding.BindingData GetMouseBinding(PlayerAction a_action)
    {
        return FirstData<MouseBindingSource>(a_action);
    }

    public UIInputBinding.BindingData GetKeyBinding(PlayerAction a_action)
    {
        return FirstData<KeyBindingSource>(a_action);
    }

    private UIInputBinding.BindingData FirstData<T>(PlayerAction a_action) where T : BindingSource
    {
        // Returns the first source of type T, in binding order, that has data. For key sources A
        // (no data) then B, it gives B's data; with no such source it gives null.
        foreach (T source in a_action.Bindings.OfType<T>())
        {
            UIInputBinding.BindingData data = m_inputBinding.GetBindingData(source);
            if (data != null)
            {
                return data;
            }
        }
        return null;
    }

    #endregion
}
