/*
 * Provides a Model: the referenced one, or, when m_createInstance is set, an instance made in
 * Awake by Model.Create under this transform. The instance case returns null before Awake or with
 * no prefab.
 */
using UnityEngine;

public class ModelProxy : MonoBehaviour
{
    [SerializeField] private Model m_model;
    [SerializeField] private bool m_createInstance;

    private Model m_modelInstance;

    public Model Model
    {
        get
        {
            if(m_createInstance)
                return m_modelInstance;
            else
                return m_model;
        }
    }

    void Awake()
    {
        if(m_createInstance && m_model != null)
            m_modelInstance = Model.Create(m_model, this.transform);
    }
}
