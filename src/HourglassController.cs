using UnityEngine;

// ReSharper disable once CheckNamespace

/// <summary>
/// Controls the hourglass on the card table: its sand shows while the challenge has sand in the hourglass
/// (Challenge sets HasSand and Progress when a challenge is created).
/// </summary>
public class HourglassController : MonoBehaviour
{
    #region Static Fields

    /// <summary>
    /// Whether the current challenge has sand in the hourglass.
    /// </summary>
    public static bool HasSand;

    /// <summary>
    /// How far the sand has run, from 0 to 1.
    /// </summary>
    public static float Progress;
    #endregion

    #region Serialized Fields

    /// <summary>
    /// The sand, shown only while there is sand in the hourglass.
    /// </summary>
    [SerializeField] private GameObject m_sand;
    #endregion

    public static HourglassController Instance { get; private set; }

    #region Unity Callbacks
    private void Awake()
    {
        // The last to wake becomes the instance.
        Instance = this;
    }

    private void OnDestroy()
    {
        // Only clears the instance if it is this one, so destroying an older controller leaves a
        // newer one in place.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Update()
    {
        if (m_sand != null)
        {
            // The static flag is polled every frame, so the sand follows HasSand without any
            // notification.
            m_sand.SetActive(HasSand);
        }
    }
    #endregion
}
