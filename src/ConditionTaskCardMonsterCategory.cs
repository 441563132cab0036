//------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Monster Category")]
[Category("Card")]
public class ConditionTaskCardMonsterCategory : ConditionTaskCard 
{
    /// <summary>
    /// A negative value means any category.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<int> m_category;
    
    protected override string info
    {
        get
        {

            string monsterCategoryStr = "Monster Category is ";
            if (m_category != null)
            {
                // When the parameter is set to none or has a variable name, the label shows the
                // parameter itself in angle brackets instead of its value.
                if (m_category.isNone || !string.IsNullOrEmpty(m_category.name))
                {
                    monsterCategoryStr += ("<" + m_category + ">");
                }
                else
                {
                    // Other values print as the number, or as "ANY" when negative, so -1 shows
                    // "Monster Category is ANY".
                    monsterCategoryStr += m_category.value >= 0 ? m_category.value.ToString() : "ANY";
                }
                
            }

            return monsterCategoryStr.TrimStart('\n');
        }
    }

    /// <summary>
    /// Overrides the base value of 0.
    /// </summary>
    public override int Visibility
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Non-monster cards fail even when the category is negative. Otherwise a category of -1
    /// accepts every monster card, and a category of 2 accepts only monster cards in category 2.
    /// </summary>
    protected override bool OnCheck()
    {
        MonsterCard card = Card as MonsterCard;
        if (card == null)
        {
            return false;
        }

        // if category is negative then we accept any category
        if (m_category.value < 0)
        {
            return true;
        }

        return ((card.MonsterCategory == m_category.value));
    }
}
//------------------------------------------------------------------------
