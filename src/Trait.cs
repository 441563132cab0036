/*
 * Defines a trait component: a positive, negative or neutral attribute with localized title and
 * description strings, an icon name, an optional resource component, category links and visibility
 * conditions. Categories are resolved from their links on first use and then cached. A trait is
 * shown for a card only when every configured condition accepts that card. The title and
 * description are checked and validated through the string system, while the trait's own
 * validation reports null categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class Trait : MonoBehaviour, IKeywordOwner, IStringLibraryOwner, IStringLibraryProxy, IAsset, ISerializationCallbackReceiver, IValidatable
{
    public enum Type { Positive, Negative, Neutral };
    [SerializeField, HideInInspector] private string                            m_assetGuid;
    [SerializeField] private string                                             m_iconSpriteName;
    [SerializeField, HideInInspector] private Component                         m_resource;
    [SerializeField] private Type                                               m_traitType;
    
    [SerializeField, HideInInspector, IncludeParseVariables] private VariableString m_titleVariableString = new VariableString();
    [SerializeField, HideInInspector, IncludeParseVariables] private VariableString m_descriptionVariableString = new VariableString();

    [SerializeField] private List<TraitCategoryLink>                            m_categoryLinks = new List<TraitCategoryLink>();
    /// <summary>
    /// IsVisible evaluates these in order; a null array means there are no conditions.
    /// </summary>
    [SerializeField] private TraitCondition[]                                   m_conditions;

    [SerializeField] private List<Keyword>                                      m_keywords = new List<Keyword>();
    
    [SerializeField] private bool                                               m_assetVisible;

    /// <summary>
    /// Cache filled from m_categoryLinks by the Categories getter.
    /// </summary>
    private TraitCategory[]                                                     m_categories;
    private StringLibrary                                                       m_stringLibrary;

    public VariableString Title => m_titleVariableString;
    public VariableString Description => m_descriptionVariableString;

    public string TitlePreview => m_titleVariableString.GetPreview(StringLibrary);
    public string DescriptionPreview => m_descriptionVariableString.GetPreview(StringLibrary);
    public string IconSpriteName => m_iconSpriteName;
    
    public Component Resource => m_resource;
    public Type TraitType => m_traitType;
    public TraitCondition[] Conditions => m_conditions;

    public TraitCategory[] Categories
    {
        get
        {
            // An empty resolved array is treated like an unresolved one, so a trait with no links
            // resolves again on every access.
            if (m_categories == null || m_categories.Length == 0)
            {
                m_categories = m_categoryLinks.Resolve().ToArray();
            }

            return m_categories;
        }
    }
    
    //-----------------------------------
    public void CheckConfig(Card a_card)
    {
        foreach (var category in Categories)
        {
        }

        // The trait name is added as a prefix so any reported problem names the string that
        // failed.
        Title.CheckConfig(this.name + " Title", a_card);
        Description.CheckConfig(this.name + " Description", a_card);
    }
    
    public bool IsVisible(Card a_card)
    {
        // Stops at the first failing condition; a null or empty array makes the trait visible.
        if (Conditions != null)
        {
            foreach (TraitCondition condition in Conditions)
            {
                if (!condition.Validate(a_card))
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    public void UpdateBBFields(IBlackboard a_blackboard = null, List<IBlackboard> a_nestedBlackboards = null)
    {
        // Binds this trait's blackboard parameter fields to the given blackboard and any nested
        // ones.
        BBParameter.SetBBFields(this, a_blackboard, a_nestedBlackboards);
    }

    //-----------------------------------
    public StringLibrary StringLibrary => m_stringLibrary ? m_stringLibrary : m_stringLibrary = GetComponent<StringLibrary>();

    public IEnumerable<Keyword> Keywords
    {
        // Yields the keywords one at a time, so callers cannot change the list through this
        // property.
        get { foreach (Keyword keyword in m_keywords) yield return keyword; }
    }

    public IEnumerable<StringLibrary> ProxyStringLibraries
    {
        // Always offers the shared trait string library as an extra source of strings.
        get { yield return TraitStringLibrary.Instance; }
    }

    //-----------------------------------
    public string AssetId => name;
    public string AssetGuid => m_assetGuid;

    public void OnAfterDeserialize() { }
    public void OnBeforeSerialize() { }

    //-----------------------------------
    public IEnumerable<IValidatable> Validatables
    {
        get
        {
            yield return Title;
            yield return Description;
        }
    }

    public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        foreach(var category in Categories)
        {
            // Each null entry in the resolved categories sends its own failure report.
            if(category == null)
            {
                string message = "Trait has a null category";
                a_failCallback(this, message);
            }
        }
    }
}
