/*
 * Card-by-condition task whose card type comes from a blackboard parameter that is read on each
 * check.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;

[Name("Get Card(s) By Condition")]
[Category("Card")]
public class GetCardsByConditionTask : GetCardsByConditionBaseTask
{
    [SerializeField, HideInInspector]
    public BBParameter<CardType> m_cardType = new BBParameter<CardType>();

    protected override CardType CardType
    {
        get { return m_cardType.value; }
    }
}
