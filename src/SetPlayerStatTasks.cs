/*
 * Each task maps one player stat onto a generic set-stat base. The int, float or modifiable base
 * does the setting through the Stat property. These classes only choose the stat, its label and
 * its keyword, and how a fortune card words it. The fortune members take the name and title from
 * the stat itself, and the operation text and parameters from FortuneCard, using the base's
 * Operation and valueB. The int and float twins of a stat differ only in their base and in the
 * interface view of the same Player member they return.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;

// The tasks that set the player's stats. Each carries the keyword of its stat (a fortune takes its effect from it)
// and, for a fortune stat, names and describes the fortune (IFortuneTask).

[Category("Player Stats")]
[Name("Set Gold")]
public class SetGoldTask : SetStatIntTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// Read on every access, so the task acts on whichever Player.Instance exists when it runs.
    /// </summary>
    protected override IStat<int> Stat
    {
        get { return Player.Instance.Gold; }
    }

    /// <summary>
    /// A plain label for the stat, separate from the localised name that GetTypeDescription
    /// returns.
    /// </summary>
    public override string ValueAString
    {
        get { return "Gold"; }
    }

    /// <summary>
    /// A lazy iterator: nothing runs until a caller enumerates it, and then it yields the single
    /// gold keyword.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.Gold;
        }
    }

    /// <summary>
    /// The stat's own localised name, which GetDescriptionParams also passes on to FortuneCard.
    /// </summary>
    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Gold.GetName();
    }

    /// <summary>
    /// The fortune type decides which title the gold stat picks from the fortune string library.
    /// </summary>
    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Gold.GetFortuneTitle(a_type, a_stringLibrary);
    }

    /// <summary>
    /// Worded from the base's Operation and the current valueB, so changing either one changes the
    /// fortune's text with no change here.
    /// </summary>
    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    /// <summary>
    /// Builds the parameters from the same operation and value plus the gold name, so the title,
    /// text and parameters stay in step.
    /// </summary>
    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Gold (Float)")]
public class SetGoldFloatTask : SetStatFloatTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// The same Player.Instance.Gold member as SetGoldTask, seen as a float stat so that the float
    /// base does the arithmetic.
    /// </summary>
    protected override IStat<float> Stat
    {
        get { return Player.Instance.Gold; }
    }

    public override string ValueAString
    {
        get { return "Gold"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.Gold;
        }
    }

    /// <summary>
    /// Reads the same name and title as SetGoldTask, so both tasks describe a fortune alike.
    /// </summary>
    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Gold.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Gold.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Food")]
public class SetFoodTask : SetStatIntTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// Food follows the gold pattern, with the food stat and the food keyword.
    /// </summary>
    protected override IStat<int> Stat
    {
        get { return Player.Instance.Food; }
    }

    public override string ValueAString
    {
        get { return "Food"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.Food;
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Food.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Food.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Food (Float)")]
public class SetFoodFloatTask : SetStatFloatTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// The float view of the same food stat; only the base's arithmetic type differs from
    /// SetFoodTask.
    /// </summary>
    protected override IStat<float> Stat
    {
        get { return Player.Instance.Food; }
    }

    public override string ValueAString
    {
        get { return "Food"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.Food;
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Food.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Food.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

/// <summary>
/// Fame is a fortune stat without IKeywordOwner, so it carries no keyword for a fortune to take its
/// effect from.
/// </summary>
[Category("Player Stats")]
[Name("Set Fame")]
public class SetFameTask : SetStatIntTask, IFortuneTask
{
    protected override IStat<int> Stat
    {
        get { return Player.Instance.Fame; }
    }

    public override string ValueAString
    {
        get { return "Fame"; }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Fame.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Fame.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Health")]
public class SetHealthTask : SetStatFloatTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// When set, Keywords yields nothing for this task; the stat is still set.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_suppressKeyword;

    /// <summary>
    /// The float view of Player.Instance.Health; SetHealthIntTask reaches the same member as an int
    /// stat.
    /// </summary>
    protected override IStat<float> Stat
    {
        get { return Player.Instance.Health; }
    }

    public override string ValueAString
    {
        get { return "Health"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        // Yields Health unless suppressed, so the sequence may be empty.
        get
        {
            if (!m_suppressKeyword)
            {
                yield return Keyword.Health;
            }
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Health.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Health.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Health (Int)")]
public class SetHealthIntTask : SetStatIntTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// The same suppression switch as SetHealthTask, stored separately for this task.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_suppressKeyword;

    protected override IStat<int> Stat
    {
        get { return Player.Instance.Health; }
    }

    public override string ValueAString
    {
        get { return "Health"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            if (!m_suppressKeyword)
            {
                yield return Keyword.Health;
            }
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.Health.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.Health.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Max Health")]
public class SetMaxHealthTask : SetStatModifiableFloatTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// Max health goes through the modifiable base, which takes a modifiable stat rather than a
    /// plain one.
    /// </summary>
    protected override IModifiableFloatStat Stat
    {
        get { return Player.Instance.MaxHealth; }
    }

    /// <summary>
    /// The modifiable base asks for StatName rather than ValueAString.
    /// </summary>
    protected override string StatName
    {
        get { return "Max Health"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.MaxHealth;
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.MaxHealth.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.MaxHealth.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Max Health (Int)")]
public class SetMaxHealthIntTask : SetStatModifiableIntTask, IKeywordOwner, IFortuneTask
{
    /// <summary>
    /// The int view of the same MaxHealth member, for the int modifiable base.
    /// </summary>
    protected override IModifiableIntStat Stat
    {
        get { return Player.Instance.MaxHealth; }
    }

    protected override string StatName
    {
        get { return "Max Health"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.MaxHealth;
        }
    }

    public IStringLibraryReader GetTypeDescription()
    {
        return Player.Instance.MaxHealth.GetName();
    }

    public IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary)
    {
        return Player.Instance.MaxHealth.GetFortuneTitle(a_type, a_stringLibrary);
    }

    public IStringLibraryReader GetDescription()
    {
        return FortuneCard.GetOperationString(Operation, valueB.value);
    }

    public object[] GetDescriptionParams(StringLibrary a_stringLibrary)
    {
        return FortuneCard.GetDescriptionParams(Operation, valueB.value, GetTypeDescription(), a_stringLibrary);
    }
}

[Category("Player Stats")]
[Name("Set Poison")]
public class SetPoisonTask : SetStatIntTask, IKeywordOwner
{
    /// <summary>
    /// Poison has a keyword but no fortune title or description.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_suppressKeyword;

    protected override IStat<int> Stat
    {
        get { return Player.Instance.Poison; }
    }

    public override string ValueAString
    {
        get { return "Poison"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            // Poison reports the Health keyword unless suppressed.
            if (!m_suppressKeyword)
            {
                yield return Keyword.Health;
            }
        }
    }
}

[Category("Player Stats")]
[Name("Set Companion Health (Int)")]
public class SetCompanionHealthIntTask : SetStatIntTask
{
    protected override IStat<int> Stat
    {
        // Reads the companion card's health on every access; this task has neither a keyword nor
        // fortune wording, so it only sets the stat.
        get { return Player.Instance.CompanionCard.Stats.Health; }
    }

    public override string ValueAString
    {
        get { return "Companion Health"; }
    }
}
