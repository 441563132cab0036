using ParadoxNotion.Design;

/// <summary>
/// checks whether the keywords of a card meet provided conditions
/// </summary>
[Name("Card Keywords")]
[Category("Card")]
public class ConditionTaskCardTraitKeywords : ConditionTaskCard, IKeywordOwner
{
    /// <summary>
    /// mode used to query keywords
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public CheckType m_checkType;

    /// <summary>
    /// keyword to check for
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public NodeCanvas.Framework.BBParameter<Keyword> m_keyword;

    /// <summary>
    /// condition mode
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public ConditionMode m_mode = ConditionMode.Any;

    /// <summary>
    /// keywords to check for
    /// </summary>
	[UnityEngine.SerializeField, UnityEngine.HideInInspector] public NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>> m_keywords = new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>();

    /// <summary>
    /// info
    /// </summary>
    protected override string info
    {
        get
        {
            string agent = "Card";
            // The label names the override agent when one is set, otherwise the generic card.
            if (OverrideAgent != null)
            {
                agent = OverrideAgent.ToString();
            }

            string keywords = GetKeywordsString(m_checkType, m_keyword, m_keywords);

            return string.Format("{0} Has {1} Keywords:\nKeywords: {2}", agent, m_mode.ToString(), keywords);
        }
    }

    /// <summary>
    /// visibility
    /// </summary>
    public override int Visibility { get { return 1; } }

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        // retrieve card keywords
        System.Collections.Generic.List<Keyword> keywords = new System.Collections.Generic.List<Keyword>();
        // The card's keywords are copied once so each lookup below can use Contains.
        foreach (Keyword k in Card.Keywords)
            keywords.Add(k);
        
        // handle check
        if (m_mode == ConditionMode.Any)
        {
            // read list and search for number of elements which match our keywords
            if (m_checkType == CheckType.List)
            {
                // In Any mode a null or empty list matches nothing, so it falls through to false.
                if (m_keywords != null && m_keywords.value != null)
                {
                    foreach (Keyword k in m_keywords.value)
                    {
                        if (keywords.Contains(k))
                            return true;
                    }
                }
            }
            // single has to be singled check
            else if (m_checkType == CheckType.Single)
            {
                // Single mode matches when the card has that one keyword.
                if (m_keyword != null && keywords.Contains(m_keyword.value))
                    return true;
            }
            // Reached when no keyword matched or the check type is neither List nor Single.
            return false;
        }
        else if (m_mode == ConditionMode.All)
        {
            // read list and search for number of elements which match our keywords
            if (m_checkType == CheckType.List)
            {
                // In All mode a null or empty list passes, because no required keyword is missing.
                if (m_keywords != null && m_keywords.value != null)
                {
                    foreach (Keyword k in m_keywords.value)
                    {
                        if (!keywords.Contains(k))
                            return false;
                    }
                }
            }
            // single has to be singled check
            else if (m_checkType == CheckType.Single)
            {
                // A null single parameter also passes in All mode. Only a present but absent
                // keyword fails.
                if (m_keyword != null && !keywords.Contains(m_keyword.value))
                    return false;
            }
            return true;
        }
        // Modes other than Any and All always fail.
        return false;
    }
    #region Private Methods

    /// <summary>
    /// return list of keywords from one of the supported sources
    /// </summary>
	private string GetKeywordsString(CheckType a_checkType, NodeCanvas.Framework.BBParameter<Keyword> a_single, NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>> a_list)
    {
        string result = string.Empty;
        if (a_checkType == CheckType.List && a_list != null && a_list.value != null)
        {
            // A blackboard-bound list is labelled by the parameter's own string rather than by its
            // entries.
            if (a_list.useBlackboard)
            {
                result = a_list.ToString();
            }
            else if (a_list.value.Count > 0)
            {
                foreach (Keyword trait in a_list.value)
                {
                    // The separator goes only between entries, giving "A, B, C".
                    if (!string.IsNullOrEmpty(result))
                        result += ", ";
                    result += trait;
                }
            }
            else
            {
                // "-" marks an empty list, distinct from "?" for a source that is not set.
                result = "-";
            }
        }
        else if (a_checkType == CheckType.Single && a_single != null)
        {
            result = a_single.ToString();
        }
        else
        {
            // Shown when the check type has no usable source.
            result = "<b>?</b>";
        }
        return result;
    }

    #endregion
    #region IKeywordOwner Implementation

    /// <summary>
    /// enumerate keywords
    /// </summary>
    public System.Collections.Generic.IEnumerable<Keyword> Keywords
    {
        get
        {
            // This yields the configured keywords, not the card's. Only the source matching
            // m_checkType is used, and the other field is ignored even if filled.
            if (m_checkType == CheckType.Single)
            {
                if (m_keyword != null)
                    yield return m_keyword.value;
            }
            else if (m_checkType == CheckType.List && m_keywords != null && m_keywords.value != null)
            {
                foreach (Keyword keyword in m_keywords.value)
                    yield return keyword;
            }
        }
    }

    #endregion



    /// <summary>
    /// check types
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// list
        /// </summary>
        List,

        /// <summary>
        /// single 
        /// </summary>
        Single
    }
}
