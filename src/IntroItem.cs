/*
 * Waits each frame until Intro exists, registers with it and hides its objects; Intro.Setup later
 * shows them, and Intro.Clean calls Remove.
 */
using System.Collections;
using UnityEngine;

public class IntroItem : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_objects;

	private IEnumerator Start()
	{
		while (Intro.Instance == null)
		{
			yield return null;
		}

        Intro.Instance.RegisterIntroItem(this);
        SetVisible(false);
    }

    private void OnDestroy()
    {
        if (Intro.Instance != null)
        {
            Intro.Instance.DeRegisterIntroItem(this);
        }
    }

    public void SetVisible(bool a_visible)
    {
        if (m_objects != null)
        {
            foreach (GameObject gameObject in m_objects)
            {
                gameObject.SetActive(a_visible);
            }
        }
    }

    public void Remove()
    {
        if (m_objects != null) {
            foreach (GameObject gameObject in m_objects) {
                Destroy(gameObject);
            }
            // Nulling the array makes later SetVisible or Remove calls skip the destroyed objects.
            m_objects = null;
        }

        Destroy(this);
    }
}
