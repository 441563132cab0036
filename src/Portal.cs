/*
 * Spawns its model on Awake and fires the effect set's start trigger on Start. Stop fires the stop
 * trigger and marks it expiring, after which it destroys its GameObject once IsAlive and
 * IsAudioAlive both return false.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    [SerializeField]
    Model m_modelPrefab;
    [SerializeField]
    EffectSet m_effectSet;

    Model m_model;
    bool m_isExpiring;

    void Awake()
    {
        m_model = Model.Create(m_modelPrefab, this.transform);
    }

    void Start()
    {
        if(m_effectSet != null)
        {
            m_effectSet.Init();
            m_effectSet.Trigger("start", m_model);
        }
    }

    void Update()
    {
        if(m_isExpiring && !this.IsAlive() && !this.IsAudioAlive())
            gameObject.Destroy();
    }

    public void Stop()
    {
        m_isExpiring = true;
        if(m_effectSet != null)
        {
            m_effectSet.Trigger("stop", m_model);
        }
    }
}
