/*
 * Compares a count taken from a MonsterDeckData against a value with a chosen comparison method.
 * The count is picked by deck type and AI class. Deck types are cumulative: Discard adds the
 * default count, and Fallback adds both discard and default. A combination with no case logs a
 * warning and counts as 0.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Deck")]
[Name("Check MonsterDeckData")]
public class ConditionTaskMonsterDeckData : ConditionTask
{
    /// <summary>
    /// Each later entry includes the counts of those before it when valueA is computed.
    /// </summary>
    public enum DeckType
    {
        Default,
        Discard,
        Fallback
    }

    public BBParameter<MonsterDeckData> monsterDeckData;
    public BBParameter<DeckType> deck;
    /// <summary>
    /// A plain field rather than a BBParameter, so it is fixed on the task and cannot come from the
    /// blackboard.
    /// </summary>
    public AIClassType aiClass;

    public CompareMethod checkType;
    public BBParameter<int> valueB;

    protected override string info{
	    get { return monsterDeckData + "\n(" + deck + " , " + aiClass + ")" + OperationTools.GetCompareString(checkType) + valueB; }
    }

    protected override bool OnCheck(){

        // A deck parameter bound to a blackboard variable that is unset fails the check without
        // reading any counts.
        if (monsterDeckData.isNone && monsterDeckData.useBlackboard)
            return false;
        
        return OperationTools.Compare(valueA, valueB.value, checkType);
    }

    protected int valueA{
        get
        {
            // Example: Fallback with Elite, where fallbackElite is 1, discardElite 2 and
            // defaultElite 4, returns 7.
            MonsterDeckData mdd = monsterDeckData.value;
            switch (deck.value)
            {

                case DeckType.Default:
                    switch (aiClass)
                    {
                        case AIClassType.Basic:
                            return mdd.defaultBasic;
                        case AIClassType.Advanced:
                            return mdd.defaultAdvanced;
                        case AIClassType.Elite:
                            return mdd.defaultElite;
                    }
                    break;
                case DeckType.Discard:
                    switch (aiClass)
                    {
                        case AIClassType.Basic:
                            return mdd.discardBasic + mdd.defaultBasic;
                        case AIClassType.Advanced:
                            return mdd.discardAdvanced + mdd.defaultAdvanced;
                        case AIClassType.Elite:
                            return mdd.discardElite + mdd.defaultElite;
                    }
                    break;
                case DeckType.Fallback:
                    switch (aiClass)
                    {
                        case AIClassType.Basic:
                            return mdd.fallbackBasic + mdd.discardBasic + mdd.defaultBasic;
                        case AIClassType.Advanced:
                            return mdd.fallbackAdvanced + mdd.discardAdvanced + mdd.defaultAdvanced;
                        case AIClassType.Elite:
                            return mdd.fallbackElite + mdd.discardElite + mdd.defaultElite;
                    }
                    break;
            }
            // Reached when deck or aiClass match no case, such as an AIClassType other than Basic,
            // Advanced or Elite.
            Debug.LogWarning("unsupported Deck Type (" + deck + ") or unsupported AI Class (" + aiClass + ")");
            return 0;
        }
    }
}
