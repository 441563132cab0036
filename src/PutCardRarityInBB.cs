/*
 * Copies the current card's Rarity into the blackboard parameter; there is no type check, so any
 * kind of card works.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Rarity of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutCardRarityInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<CardRarity> m_value = new BBParameter<CardRarity>();

    protected override void OnExecute()
    {
        m_value.value = Card.Rarity;
        EndAction();
    }
}
