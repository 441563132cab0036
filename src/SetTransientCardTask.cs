/*
 * Action that sets or clears InstantiatedOnDemand on the agent card's data from m_transient, then
 * ends. With no card, it ends without changing anything.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Name("Set Transient Card")]
[Category("Card")]
public class SetTransientCardTask : ActionTaskCard
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_transient = true;

    protected override string info
    {
        get { return string.Format("Set {0} to be {1}",agentInfo, !m_transient.value ? "Not Transient" : "Transient"); }
    }

    protected override void OnExecute()
    {
        Card card = Card;
        if(card != null)
        {
            card.CardData.InstantiatedOnDemand = m_transient.value;
        }
        EndAction();
    }
}
