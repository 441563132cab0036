/*
 * Presents the entries of one StringLibrary as a read-only NodeCanvas blackboard, with one
 * Variable<StringLink> per entry key, built once in Awake. Enabled instances register in a static
 * list and, under their name, in a static lookup used by Find; the first instance to claim a name
 * keeps it. Every method that would add or change variables throws NotSupportedException. Display
 * names combine an entry's name with a shortened, tag-stripped preview of its localised text.
 */
using System;
using System.Collections.Generic;

using NodeCanvas.Framework;
using ParadoxNotion;

using UnityEngine;

[ExecuteInEditMode]
public class StringLinkBlackboard : MonoBehaviour, IBlackboard
{
    private static List<StringLinkBlackboard> all = new List<StringLinkBlackboard>();
    /// <summary>
    /// Holds at most one blackboard per name; inAllByName records whether this instance owns its
    /// name's slot, so Remove never evicts another blackboard registered under the same name.
    /// </summary>
    private static Dictionary<string, StringLinkBlackboard> allByName = new Dictionary<string, StringLinkBlackboard>();

    /// <summary>
    /// Unregisters under the old name before changing it and re-registers afterwards, so the lookup
    /// never keeps a stale name.
    /// </summary>
    public string name { get { return m_name; } set { Remove(this); m_name = value; Add(this); } }
    [SerializeField]
    private string m_name;

    [SerializeField]
    private StringLibrary m_stringLibrary;

    private Dictionary<string, Variable> m_variables;
    private bool inAllByName;

    public static StringLinkBlackboard Find(string name)
    {
        StringLinkBlackboard bb;
        allByName.TryGetValue(name, out bb);
        return bb;
    }

    public static IEnumerable<StringLinkBlackboard> Enumerate()
    {
        for (int i = 0; i < all.Count; ++i) yield return all[i];
    }

    private static void Add(StringLinkBlackboard a_stringLinkBB)
    {
        string name = a_stringLinkBB.name;
        // Empty names and names already taken are skipped, which leaves the first registrant in
        // place.
        if (!string.IsNullOrEmpty(name) && !allByName.ContainsKey(name))
        {
            allByName.Add(name, a_stringLinkBB);
            a_stringLinkBB.inAllByName = true;
        }
    }

    private static void Remove(StringLinkBlackboard a_stringLinkBB)
    {
        if (a_stringLinkBB.inAllByName)
        {
            allByName.Remove(a_stringLinkBB.name);
            a_stringLinkBB.inAllByName = false;
        }
    }

    public void Awake()
    {
        // With ExecuteInEditMode this also runs in the editor; OnEnable follows and repeats the
        // registration, which the Contains check turns into a no-op.
        if (this.enabled)
        {
            if (!all.Contains(this))
            {
                all.Add(this);
                Add(this);
            }
        }

        // Built once here, so entries added to the library later are not reflected in variables.
        m_variables = BuildVariables();
    }

    private void OnEnable()
    {
        if (!all.Contains(this))
        {
            all.Add(this);
            Add(this);
        }
    }

    private void OnDisable()
    {
        all.Remove(this);
        Remove(this);
    }

    public string[] GetDisplayNames()
    {
        // Sized from variables; when there is no library, the slots stay null.
        string[] displayNames = new string[this.variables.Keys.Count];
        if (m_stringLibrary != null)
        {
            int index = 0;
            foreach (string key in this.variables.Keys)
            {
                displayNames[index] = this.BuildDisplayName(key);
                index++;
            }
        }

        return displayNames;
    }

    public string GetDisplayName(string a_key)
    {
        if (m_stringLibrary == null) return string.Empty;

        // Only the library's own entries count here, so a key that exists only in a nested library
        // gives an empty string.
        int index = m_stringLibrary.Entries.FindIndex(e => e.Key == a_key);
        if (index == -1) return string.Empty;
        return BuildDisplayName(a_key);
    }

    private string BuildDisplayName(string a_key)
    {
        StringLibraryEntryInfo info = StringLibrary.GetEntryInfoByKey(a_key, m_stringLibrary);
        // The key must exist in the library or its nested libraries, since info is used without a
        // null check.
        string output = info.Entry.Name;

        string value = m_stringLibrary.Localise(a_key);
        
        // strip embedded style tags
        int tagStart = 0;
        // Removes each [...] span. After a removal the search resumes at the same index, while an
        // unmatched '[' is stepped over: "Hit [b]hard[/b]" becomes "Hit hard", and "a[b" is left
        // as is.
        while (true)
        {
            int index = value.IndexOf('[', tagStart);
            // nothing found
            if (index == -1) break;
            // malformed tag, no end bracket
            int tagEnd = value.IndexOf(']', index);
            if (tagEnd == -1) tagStart = index + 1;
            // valid tag, remove
            else
            {
                value = value.Remove(index, tagEnd - index + 1);
            }
        }
        
        // Values over 20 characters are cut to 17 plus "...", so the preview is at most 20
        // characters.
        if (value.Length > 20)
        {
            value = value.Substring(0, 17) + "...";
        }
        output = output + " - " + value;
        return output;
    }

    private string GetValue(string a_key)
    {
        if (m_stringLibrary == null) return string.Empty;
        return m_stringLibrary.Localise(a_key);
    }

    private Dictionary<string, Variable> BuildVariables()
    {
        Dictionary<string, Variable> variables = new Dictionary<string, Variable>();
        if (m_stringLibrary != null)
        {
            // Only the library's own entries become variables; a repeated key would make
            // Dictionary.Add throw.
            foreach (StringLibraryEntry entry in m_stringLibrary.Entries)
            {
                Variable<StringLink> variable = new Variable<StringLink>();
                variable.name = entry.Key;
                variable.value = new StringLink(entry.Key);
                variables.Add(variable.name, variable);
            }
        }
        return variables;
    }

    public Dictionary<string, Variable> variables
    {
        get
        {
            // Before Awake, a fresh, uncached dictionary is built on every access.
            return m_variables == null ? BuildVariables() : m_variables;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public GameObject propertiesBindTarget
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public Variable AddVariable(string varName, Type type)
    {
        throw new NotSupportedException();
    }
    public Variable GetVariable(string varName, Type ofType = null)
    {
        // A null type or string is accepted; any other type returns null without a lookup.
        if (ofType != null && ofType != typeof(string)) return null;
        Variable variable;
        variables.TryGetValue(varName, out variable);
        return variable;
    }
    public Variable GetVariable<T>(string varName)
    {
        return GetVariable(varName, typeof(T));
    }

    public T GetValue<T>(string varName)
    {
        // First tries the variable as Variable<T>; a missing key or a different variable type
        // throws and is caught, and the raw value is then cast to T. Only when both fail does it
        // check whether the name exists. It logs a missing-variable error or a cast error and
        // returns default(T).
        try { return (variables[varName] as Variable<T>).value; }
        catch
        {
            try { return (T)variables[varName].value; }
            catch {
                if (!variables.ContainsKey(varName))
                {
                    Debug.LogError(string.Format("<b>Blackboard:</b> No Variable of name '{0}' and type '{1}' exists on Blackboard '{2}'. Returning default T...", varName, ReflectionTools.FriendlyName(typeof(T), false), name));
                    return default(T);
                }
            }
        }
        Debug.LogError(string.Format("<b>Blackboard:</b> Can't cast value of variable with name '{0}' to type '{1}'", varName, ReflectionTools.FriendlyName(typeof(T), false)));
        return default(T);
    }
    
    public Variable SetValue(string varName, object value)
    {
        throw new NotSupportedException();
    }

    public string[] GetVariableNames()
    {
        string[] varNames = new string[this.variables.Keys.Count];
        int index = 0;
        foreach (string key in this.variables.Keys)
        {
            varNames[index] = key;
            index++;
        }
        return varNames;
    }

    public string[] GetVariableNames(Type ofType)
    {
        // Any type other than string, including null, gives an empty array.
        return ofType != typeof(string) ? new string[0] : this.GetVariableNames();
    }

    public void OnVariableChanged()
    {
        
    }
}
