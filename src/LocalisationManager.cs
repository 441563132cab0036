/*
 * Singleton that turns objects into display strings by calling a function registered for the
 * object's runtime type. Awake registers handlers for StringLink, CardLink and List<CardLink>, and
 * other components add more through Add. LocaliseParameter tries the exact type, then the direct
 * base type, and otherwise falls back to ToString.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localises objects based on their type.
/// Singleton.
/// </summary>
public class LocalisationManager : MonoBehaviour
{
	#region Instance
	private static LocalisationManager m_instance;
	public static LocalisationManager Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion

	private Dictionary<Type, Func<object, StringLibrary, string>> m_typeFunctions = new Dictionary<Type, Func<object, StringLibrary, string>>();

	// Cached delegates avoid repeated delegate allocation
	private static Func<object, StringLibrary, string> s_stringLinkDelegate;
	private static Func<object, StringLibrary, string> s_cardLinkDelegate;
	private static Func<object, StringLibrary, string> s_cardLinkListDelegate;

	/// <summary>
	/// Sub-classes can add new types and their corresponding functions like this.
	/// </summary>
	void Awake()
	{
		m_instance = this;

		var stringLinkType = typeof(StringLink);
		if (s_stringLinkDelegate == null)
		{
			s_stringLinkDelegate = StringLink.LocaliseParameter;
		}
		this.Add(stringLinkType, s_stringLinkDelegate);
		
		var cardLinkType = typeof(CardLink);
		if (s_cardLinkDelegate == null)
		{
			s_cardLinkDelegate = CardLink.LocaliseCard;
		}
		this.Add(cardLinkType, s_cardLinkDelegate);
		
		var cardLinkListType = typeof(List<CardLink>);
		if (s_cardLinkListDelegate == null)
		{
			s_cardLinkListDelegate = CardLink.LocaliseCardList;
		}
		this.Add(cardLinkListType, s_cardLinkListDelegate);
	}

	void OnDestroy()
	{
		// Clears the singleton without checking that it still points to this object.
		m_instance = null;
	}

	public void Add(Type a_type, Func<object, StringLibrary, string> a_function)
	{
		// Dictionary.Add throws if the type is already registered, so each type has at most one
		// handler per manager.
		m_typeFunctions.Add(a_type, a_function);
	}

	public string LocaliseParameter(object a_object, StringLibrary a_lib, bool a_tagStrings = true)
	{
		// a_object must not be null, since GetType is called on it before anything else.
		var type = a_object.GetType();

		// When a_tagStrings is true, plain strings are wrapped instead of localised: "Sword"
		// becomes "***Sword***".
		if (a_tagStrings && type == typeof(string))
		{
			return "***" + a_object + "***";
		}

		Func<object, StringLibrary, string> function;
		if (m_typeFunctions.TryGetValue(type, out function))
		{
			return function(a_object, a_lib);
		}

		// Only the immediate base type is tried; a handler registered for a type further up the
		// hierarchy is not found, and the object falls back to ToString.
		if (type.BaseType != null && m_typeFunctions.TryGetValue(type.BaseType, out function))
		{
			return function(a_object, a_lib);
		}

		return a_object.ToString();
	}
}
