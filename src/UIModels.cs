using UnityEngine;

// The 3D models shown over the UI (tokens are parented to it out of the bowl); the game states show and
// hide them as they need.
public class UIModels : MonoBehaviour
{
    private static UIModels m_instance;

    public static UIModels Instance { get { return m_instance; } }

    private void Awake()
    {
        // Set by the most recent Awake; Instance is null once this object is destroyed.
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
