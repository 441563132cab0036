/*
 * Follows the active input device class through InputManager's change event and passes whenever
 * that class is anything but a controller.
 */
using InControl;
using UnityEngine;

public class ConditionUsingKeyboard : Condition {
  private bool m_usingKeyboard = false;

  /// <summary>
  /// Reads the current class immediately so the flag is right before any change event.
  /// </summary>
  private void Awake() {
    Fentera.InputManager.OnInputDeviceClassChanged += OnInputChanged;
    OnInputChanged(Fentera.InputManager.ActiveDeviceClass);
  }

  /// <summary>
  /// Unsubscribing stops the static event from calling into a destroyed component.
  /// </summary>
  private void OnDestroy() {
    Fentera.InputManager.OnInputDeviceClassChanged -= OnInputChanged;
  }

  private void OnInputChanged(InputDeviceClass a_deviceClass) {
    m_usingKeyboard = a_deviceClass != InputDeviceClass.Controller;
  }

  public override bool Check() {
    return m_usingKeyboard;
  }
}
