namespace Fentera.LifeCycle
{
  using UnityEngine;
  using Fentera.Platform;
  using Fentera.Settings;

  /// <summary>
  /// Manages the whole platform lifecyle
  /// </summary>
  public class LifeCycleManager : MonoBehaviour, IGlobalSingleton
  {
    public static LifeCycleManager Instance { get; private set; }

    public bool HasInstance
    {
      get
      {
        return Instance != null;
      }
    }

    /// <summary>
    /// Awakens this instance.
    /// </summary>
    private void Awake()
    {
      LifeCycleManager.Instance = this;

      IPlatform platform = PlatformLocator.GetCurrentPlatform();
      platform.OnApplicationFocusChanged += OnApplicationFocusChanged;
    }

    /// <summary>
    /// Called when [destroy].
    /// </summary>
    private void OnDestroy()
    {
      LifeCycleManager.Instance = null;
    }

    /// <summary>
    /// Handles the OnApplicationFocusChanged event
    /// </summary>
    private void OnApplicationFocusChanged(bool hasFocus)
    {
      // If this is a console, and they lost focus, look for a menu system & pause the action
      // Don't do this on the client dev shortcut, though.
      if (Fentera.Settings.SettingsUtils.IsConsole() && !Game.IsDevRun)
      {
        GameState_Level_Play level = Game.Instance.ActiveGameState as GameState_Level_Play;
        if (level != null)
        {
          MenuManager.Instance.PauseMenuManager.SetState(PauseMenuManager.StateType.Pause);
        }
      }
      if (hasFocus && SettingsManager.Instance && SettingsManager.Instance.SettingsHaveBeenLoaded)
      {
        // Re-apply player settings such as resolution, mode (full screen or not), etc.
        SettingsManager.Instance.ApplyCurrentSettings();
      }
    }
  }
}
