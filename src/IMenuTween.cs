#region

using UnityEngine;

#endregion

/// <summary>
/// Utility component for menus to allow designing complex tweens in the editor. Pass a delay value through show and hide to
/// allow common initial delay value to all sub class tweens.
/// </summary>
public abstract class IMenuTween : MonoBehaviour
{
    public abstract float ShowDelay { get; set; }
    public abstract float HideDelay { get; set; }

    /// <summary>
    /// a_delay is the shared initial delay that is handed down to every sub tween; it defaults to
    /// none.
    /// </summary>
    public abstract float Show(float a_delay = 0f);
    public abstract float Hide();
    /// <summary>
    /// The snap variants reach the end state without tweening.
    /// </summary>
    public abstract void  SnapShow();
    public abstract void  SnapHide();

    public abstract GoTween currentTween { get; }
}
