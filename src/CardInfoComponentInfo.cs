/*
 * Pairs a component prefab with a parent; CreateComponent instantiates the prefab under that
 * parent.
 */
using UnityEngine;

public class CardInfoComponentInfo : MonoBehaviour
{
    [SerializeField]
    private CardInfoComponent m_prefab;
    [SerializeField]
    private Transform m_parent;

    public CardInfoComponent CreateComponent()
    {
        return ObjectUtils.Instantiate(this.m_prefab, this.m_parent, true);
    }
}
