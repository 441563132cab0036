/*
 * Passes the index given through Init to the animator's "Index" float, both on start and each time
 * the object is enabled again.
 */
using UnityEngine;

public class CagedGnome : MonoBehaviour
{

    private Model m_model;
    private int m_index;
    private static int IndexId = Animator.StringToHash("Index");

    void Awake()
    {
        m_model = GetComponent<Model>();        
    }

    void Start()
    {
        m_model.Animator.SetFloat(IndexId, m_index);
    }

    void OnEnable()
    {
        m_model.Animator.SetFloat(IndexId, m_index);
    }

    public void Init(int a_index)
    {
        m_index = a_index;
    }
}
