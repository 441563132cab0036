using UnityEngine;

/// <summary>
/// Represents a set of controls on a navigation bar.
/// </summary>
public abstract class NavBarControlSet : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Gets all the controls in this set.
    /// </summary>
    public abstract NavBarControl[] AllControls { get; }

    #endregion
}
