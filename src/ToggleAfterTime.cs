using UnityEngine;

/// <summary>
/// Switches from an initial game object to a final game object after a set time.
/// </summary>
public class ToggleAfterTime : MonoBehaviour
{
    /// <summary>
    /// How long to wait before switching states (turning the gameobjects).
    /// </summary>
    [SerializeField] private float m_timeToChange = 10;

    /// <summary>
    /// Counts down to zero. When it reaches zero, switch gameobject states.
    /// </summary>
    private float m_timeLeft;

    /// <summary>
    /// The initial gameobject that will be active.
    /// </summary>
    [SerializeField] private GameObject m_initialGameObject;

    /// <summary>
    /// The game object that will be active after the time.
    /// </summary>
    [SerializeField] private GameObject m_finalGameObject;

    /// <summary>
    /// Resets the countdown to the full time.
    /// </summary>
    private void Awake()
    {
        // Set in Awake, so re-enabling the component does not restart the countdown.
        m_timeLeft = m_timeToChange;
    }

    /// <summary>
    /// Runs an update loop to decrement the variable. When it's zero, switch states and disable this script so it can't run again.
    /// </summary>
    private void Update()
    {
        m_timeLeft -= Time.deltaTime;

        // Uses <= so a time of zero or less switches on the first Update.
        if ((m_timeLeft <= 0.0f))
        {
            // Either object may be left unassigned; Unity's bool check also skips destroyed
            // objects.
            if (m_initialGameObject)
            {
                m_initialGameObject.SetActive(false);
            }

            if (m_finalGameObject)
            {
                m_finalGameObject.SetActive(true);
            }

            // Disabling stops Update, so the switch happens once. If re-enabled, the countdown is
            // already spent, so it switches again on the next frame.
            this.enabled = false;
        }
    }
}
