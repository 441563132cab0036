/*
 * Advances the model's AnimatorProxy in LateUpdate; Model.Init must set Model first, or LateUpdate
 * throws.
 */
using UnityEngine;

public class ModelAnimator : MonoBehaviour
{
    Model m_model;

    public Model Model
    {
        set
        {
            m_model = value;
        }
    }

    void LateUpdate()
    {
        m_model.AnimatorProxy.LateUpdate();
    }
}
