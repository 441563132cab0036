//------------------------------------------------------------------------
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Monster Type")]
[Category("Card")]
public class ConditionTaskCardMonsterType : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<CreatureType> m_creatureType;

    protected override string info
    {
        get
        {
            string monsterTypeStr = string.Empty;

            if (m_creatureType != null)
            {
                // A parameter that is none or has a variable name is shown first, in angle
                // brackets.
                if (m_creatureType.isNone || !string.IsNullOrEmpty(m_creatureType.name))
                {
                    monsterTypeStr += ("<" + m_creatureType + ">");
                }

                // Each enum value sharing bits with the current value is appended on its own line.
                // The leading newline is trimmed when no angle-bracket prefix comes before it.
                Array creatureValues = System.Enum.GetValues(m_creatureType.value.GetType());
                foreach (object item in creatureValues)
                {
                    if (((int)item & (int)m_creatureType.value) != 0)
                    {
                        monsterTypeStr = monsterTypeStr + "\n" + (CreatureType)item;
                    }
                }
            }

            return monsterTypeStr.TrimStart('\n');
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
    /// Only monster cards can pass, and ContainsCreatureType decides whether the card has the
    /// parameter's creature type.
    /// </summary>
    protected override bool OnCheck()
    {
        MonsterCard card = Card as MonsterCard;
        if (card == null)
        {
            return false;
        }

        return (card.ContainsCreatureType(m_creatureType.value));
    }
}
//------------------------------------------------------------------------
