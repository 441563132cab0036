//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("AI Class")]
[Category("Card")]
public class ConditionTaskCardAIClass : ConditionTaskCard
{
    [SerializeField, HideInInspector] public BBParameter<AIClassType> m_class = new BBParameter<AIClassType>();

    protected override string info
    {
        get
        {
            return string.Format("{0}'s AI Class is {1}", agentInfo, m_class);
        }
    }

    /// <summary>
    /// Fails for cards that are not spawner cards and for spawner cards without a primary AI
    /// reference. Otherwise it compares that reference's Class to the parameter's value, so only an
    /// exact class match passes.
    /// </summary>
    protected override bool OnCheck()
    {
        SpawnerCard spawnerCard = Card as SpawnerCard;
        if (spawnerCard == null)
        {
            return false;
        }

        AIRef aiRef = spawnerCard.PrimaryAIRef;
        if (aiRef == null)
        {
            return false;
        }

        return aiRef.Class == m_class.value;
    }
}
//------------------------------------------------------------------------------
