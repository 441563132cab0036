//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Rarity")]
[Category("Card")]
public class ConditionTaskCardRarity : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<CardRarity> m_cardRarity;

    protected override string info
    {
        get
        {
            // Shows nothing after the prefix when no parameter object is assigned.
            return "card rarity is " + (m_cardRarity == null ? string.Empty : m_cardRarity.ToString());
        }
    }

    /// <summary>
    /// Exact match: the resolved card's Rarity must equal the parameter's value.
    /// </summary>
    protected override bool OnCheck()
    {
        return Card.Rarity == m_cardRarity.value;
    }

    /// <summary>
    /// Always reports the condition as possible, whereas Difficulty runs its full check here.
    /// </summary>
    protected override bool OnCheckPossibility()
    {
        return true;
    }
}
//------------------------------------------------------------------------------
