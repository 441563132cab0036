/*
 * Wraps a string-library key and turns it into localised text through whichever StringLibrary is
 * passed in. LocaliseParameter localises StringLink arguments and falls back to ToString for any
 * other object.
 */
using System;
using UnityEngine;

[Serializable]
public class StringLink : IStringLibraryReader
{
    [SerializeField] public string m_key;

    public StringLink() { }

    public StringLink( string a_key )
    {
        m_key = a_key;
    }

    public static string LocaliseParameter( object a_object, StringLibrary a_lib )
    {
        var stringLink = a_object as StringLink;

        if( stringLink != null )
            return stringLink.GetValue( a_lib );

        // A null a_object is not handled here and would throw on ToString.
        return a_object.ToString();
    }

    public string Key => m_key;
    public bool HasKey => !string.IsNullOrEmpty( Key );

    public void SetKey( string a_key, StringLibrary a_stringLibrary = null )
    {
        m_key = a_key;
    }

    public void SetKey( IStringLibraryReader a_reader, StringLibrary a_stringLibrary )
    {
        // A null reader sets the key to an empty string, which makes HasKey false.
        string key = string.Empty;
        if( a_reader != null )
            key = a_reader.Key;
        SetKey( key, a_stringLibrary );
    }

    public string GetValue( StringLibrary a_stringLibrary )
    {
        return a_stringLibrary.Localise( Key );
    }
}
