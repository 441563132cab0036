/*
 * Localises Keyword values by registering Localise with LocalisationManager for the Keyword type.
 * Each keyword maps to a serialized StringLink, which is resolved against the StringLibrary on the
 * same GameObject.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(LocalStringLibrary))]
public class KeywordStringLibrary : MonoBehaviour, IStringLibraryOwner
{
	[SerializeField]
	private StringLink m_gold;

	[SerializeField]
	private StringLink m_food;

	[SerializeField]
	private StringLink m_health;

	[SerializeField]
	private StringLink m_maxHealth;

	[SerializeField]
	private StringLink m_equipment;
	
	#region Unity Functions
	void Start()
	{
		// Registers in Start, so LocalisationManager must already have run Awake and set Instance;
		// a second registration for Keyword throws, because Add uses Dictionary.Add.
		LocalisationManager.Instance.Add(typeof(Keyword), Localise);
	}
	#endregion

	/// <summary>
	/// Localises a Keyword.
	/// </summary>
	public string Localise(object a_object, StringLibrary a_lib)
	{
		Keyword kw = (Keyword) a_object;

		StringLink link = GetStringLink(kw);
		// The a_lib argument is not used; the link is always resolved against this component's own
		// library.
		string value = link.GetValue(StringLibrary);
		return value;
	}

	/// <summary>
	/// Gets the StringLink corresponding to a given Keyword.
	/// </summary>
	private StringLink GetStringLink(Keyword a_keyword)
	{
		switch (a_keyword)
		{
			case Keyword.Gold: return m_gold;

			case Keyword.Food: return m_food;

			case Keyword.Health: return m_health;

			case Keyword.MaxHealth: return m_maxHealth;

			case Keyword.Equipment: return m_equipment;

			default: throw new NotSupportedException();
		}
	}

	public StringLibrary StringLibrary
	{
		get
		{
			return GetComponent<StringLibrary>();
		}
	}
}
