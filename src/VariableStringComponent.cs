/*
 * Wraps a VariableString in a component and implements IStringLibraryReader by forwarding key and
 * value calls to it. After Unity deserializes the component, a non-empty JSON string in
 * m_serializedString replaces the directly serialized VariableString.
 */
using ParadoxNotion.Serialization;

using UnityEngine;

public class VariableStringComponent : MonoBehaviour, IStringLibraryReader, ISerializationCallbackReceiver
{
    public VariableString VariableString { get { return m_variableString; } }

    [SerializeField]
    private string m_serializedString;

    [SerializeField]
    private VariableString m_variableString = new VariableString();

    public void OnAfterDeserialize()
    {
        // The JSON form takes precedence; this class never writes m_serializedString, so it keeps
        // whatever was saved.
        if (!string.IsNullOrEmpty(m_serializedString))
        {
            m_variableString = JSONSerializer.Deserialize<VariableString>(m_serializedString);
        }
    }

    public void OnBeforeSerialize()
    {

    }

    public string Key { get { return VariableString.Key; } }
    /// <summary>
    /// True for any non-empty key on the wrapped VariableString.
    /// </summary>
    public bool HasKey { get { return !string.IsNullOrEmpty(Key); } }

    public void SetKey(string a_key, StringLibrary a_stringLibrary)
    {
        VariableString.SetKey(a_key, a_stringLibrary);
    }

    public void SetKey(IStringLibraryReader a_reader, StringLibrary a_stringLibrary)
    {
        VariableString.SetKey(a_reader, a_stringLibrary);
    }

    public string GetValue(StringLibrary a_stringLibrary)
    {
        return VariableString.GetValue(a_stringLibrary);
    }
}
