/*
 * Copies its serialized id into the assigned text mesh whenever enabled; setting Id later does not
 * refresh the text.
 */
using UnityEngine;

public class WheelSegment : MonoBehaviour
{
    [SerializeField]
    private string m_id;
    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    [SerializeField]
    private TextMesh m_textMesh;

    private void OnEnable()
    {
        m_textMesh.text = m_id;
    }
}
