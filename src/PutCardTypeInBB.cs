/*
 * Copies the current card's CardType into the blackboard parameter for any kind of card, then ends
 * immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the CardType of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutCardTypeInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<CardType> m_value = new BBParameter<CardType>();

    protected override void OnExecute()
    {
        m_value.value = Card.CardType;
        EndAction();
    }
}
