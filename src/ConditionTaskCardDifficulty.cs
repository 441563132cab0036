//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Difficulty")]
[Category("Card")]
public class ConditionTaskCardDifficulty : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public int m_minDifficulty = 0;
    [SerializeField, HideInInspector] public int m_maxDifficulty = 0;
    
    protected override string info
    {
        get
        {
            return "Difficulty between " + m_minDifficulty + " and " + m_maxDifficulty + " (Inclusive)";
        }
    }

    /// <summary>
    /// The range is inclusive at both ends. With the default bounds of 0 and 0, only difficulty 0
    /// passes, and when the minimum exceeds the maximum nothing passes.
    /// </summary>
    protected override bool OnCheck()
    {
        Card card = Card;

        return ((card.Difficulty >= m_minDifficulty) && (card.Difficulty <= m_maxDifficulty));
    }

    /// <summary>
    /// Reports the same result as the full check.
    /// </summary>
    protected override bool OnCheckPossibility()
    {
        return OnCheck();
    }
}
//------------------------------------------------------------------------------
