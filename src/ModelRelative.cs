/*
 * Each frame, moves this object to a point built from the x, y and z of three attach nodes on the
 * parent Model. Empty or unknown names use the model root. The reference is fetched on enable and
 * at Start, and dropped on disable.
 */
using UnityEngine;

public class ModelRelative : MonoBehaviour
{
    [SerializeField] private string m_xRelativeTo;
    [SerializeField] private string m_yRelativeTo;
    [SerializeField] private string m_zRelativeTo;

    private Model m_model;

    void OnEnable()
    {
        m_model = ObjectUtils.GetParent<Model>(transform.parent);
    }

    void OnDisable()
    {
        m_model = null;
    }

    void Start()
    {
        m_model = ObjectUtils.GetParent<Model>(transform.parent);
    }

    void Update()
    {
        if(!m_model)
            return;

        var xRelative = m_model.FindAttachNode(m_xRelativeTo);
        var yRelative = m_model.FindAttachNode(m_yRelativeTo);
        var zRelative = m_model.FindAttachNode(m_zRelativeTo);

        // Example: with m_xRelativeTo naming a hand node and the other two empty, x follows the
        // hand while y and z follow the root.
        transform.position = new Vector3(xRelative.position.x, yRelative.position.y, zRelative.position.z);
    }
}
