/*
 * Each frame, sets the object's scale to its Start scale times the UI camera's world scale, so
 * changes never compound: a start scale of 2 with a camera scale of 0.5 gives 1.
 */
using UnityEngine;

public class GameCardContainer : MonoBehaviour
{
    private Vector3 m_scale;

    void Start()
    {
        m_scale = transform.localScale;
    }

    void Update()
    {
        if (UIManager.Instance == null)
        {
            return;
        }

        var scale = UI3D.Instance.UICamera.transform.lossyScale;
        transform.localScale = new Vector3(m_scale.x * scale.x, m_scale.y * scale.y, m_scale.z * scale.z);
    }
}
