/*
 * Holds a string library key plus named variable bindings, and builds localised text with each
 * {placeholder} replaced by a blackboard value. UpdatePairings scans the localised text for
 * placeholders and adds a PairContainer for each new name, whose Pair binds a typed BBParameter.
 * Set copies another instance's key and clones its pairs against a given blackboard. GetValue
 * localises the key and substitutes each pair's value, while GetVariableChanges compares current
 * values against a per-instance cache to report what changed. Duplicate copies the key's entry and
 * its text for every locale into another library.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class VariableString : IStringLibraryReader, IValidatable
{
	[Serializable]
	public class PairContainer : ISerializationCallbackReceiver
	{
		[IncludeParseVariables]
		public Pair Pair = null;

		[SerializeField]
		[fsIgnore]
		public string m_pairingString = null;

		public string Key = string.Empty;

		public PairContainer()
		{
		}

		public PairContainer(string a_key)
		{
			Key = a_key;
		}

		/// <summary>
		/// Rebuilds Pair from the JSON in m_pairingString when that string is non-empty; otherwise
		/// Pair is left as it was deserialised.
		/// </summary>
		public void OnAfterDeserialize()
		{
			if (!string.IsNullOrEmpty(m_pairingString))
			{
				Pair = JSONSerializer.Deserialize<Pair>(m_pairingString);
			}
		}

		public void OnBeforeSerialize()
		{
		}
	}

	[Serializable]
	[SpoofAOT]
	public abstract class Pair
	{
		public string Key = string.Empty;

		public abstract BBParameter Variable { get; set; }

		public Pair()
		{
		}

		public virtual void Init(string a_key, IBlackboard a_bb, List<IBlackboard> a_nestedBbs)
		{
			Key = a_key;
		}

		public abstract Pair Clone(IBlackboard a_bb, List<IBlackboard> a_nestedBbs);
	}

	[Serializable]
	public class Pair<T> : Pair
	{
		[SerializeField]
		public BBParameter<T> m_variable = new BBParameter<T>();

		public override BBParameter Variable
		{
			get
			{
				return m_variable;
			}
			set
			{
				m_variable = (BBParameter<T>)(object)value;
			}
		}

		public Pair()
		{
		}

		/// <summary>
		/// The clone gets a fresh parameter bound to a_bb and copies only the variable name, so it
		/// reads the same-named variable from the new blackboard rather than this pair's value.
		/// </summary>
		public override Pair Clone(IBlackboard a_bb, List<IBlackboard> a_nestedBbs)
		{
			Pair<T> pair = new Pair<T>();
			pair.Init(Key, a_bb, a_nestedBbs);
			pair.Variable.name = Variable.name;
			return pair;
		}

		public override void Init(string a_key, IBlackboard a_bb, List<IBlackboard> a_nestedBbs)
		{
			base.Init(a_key, a_bb, a_nestedBbs);
			// Replaces any existing parameter with a new one of type T bound to the given
			// blackboards.
			Variable = BBParameter.CreateInstance(typeof(T), a_bb, a_nestedBbs);
		}
	}

	public class Change
	{
		public PairContainer PairContainer;

		public object LastValue;

		public object NewValue;

		public Change(PairContainer a_pairContainer, object a_lastValue, object a_newValue)
		{
			PairContainer = a_pairContainer;
			LastValue = a_lastValue;
			NewValue = a_newValue;
		}
	}

	[SerializeField]
	public string m_key = null;

	[IncludeParseVariables]
	[SerializeField]
	public List<PairContainer> PairContainers = new List<PairContainer>();

	/// <summary>
	/// Last value seen for each container, filled and updated only by the instance
	/// GetVariableChanges.
	/// </summary>
	private Dictionary<PairContainer, object> m_cachedPairValues = new Dictionary<PairContainer, object>();

	public string Key => m_key;

	public bool HasKey => !string.IsNullOrEmpty(Key);

	public IEnumerable<IValidatable> Validatables
	{
		get
		{
			return Enumerable.Empty<IValidatable>();
		}
	}

	public VariableString()
	{
	}

	public VariableString(IStringLibraryReader a_reader)
	{
		m_key = a_reader.Key;
	}

	public void Duplicate(StringLibrary a_sourceStringLibrary, StringLibrary a_targetStringLibrary)
	{
		// Indices are looked up in each library's own entry list, because after AddKey the entry
		// may sit at a different position in the target.
		StringLibraryEntryInfo entryInfoByKey = StringLibrary.GetEntryInfoByKey(m_key, a_sourceStringLibrary);
		int sourceIndex = a_sourceStringLibrary.Entries.IndexOf(entryInfoByKey.Entry);
		a_targetStringLibrary.AddKey(entryInfoByKey.Entry.Name, this);
		StringLibraryEntryInfo entryInfoByKey2 = StringLibrary.GetEntryInfoByKey(m_key, a_targetStringLibrary);
		int targetIndex = a_targetStringLibrary.Entries.IndexOf(entryInfoByKey2.Entry);
		for (int i = 0; i < a_sourceStringLibrary.Locales.Count; i++)
		{
			Locale locale = a_sourceStringLibrary.Locales[i];
			Locale locale2 = a_targetStringLibrary.Locales.FirstOrDefault((Locale l) => l.Id == locale.Id);
			if (locale2 == null)
			{
				locale2 = new Locale(locale.Id, Enumerable.Repeat(string.Empty, a_targetStringLibrary.Entries.Count).ToList());
				a_targetStringLibrary.Locales.Insert(i, locale2);
			}
			locale2.Values[targetIndex] = locale.Values[sourceIndex];
		}
	}

	public string GetPreview(StringLibrary a_stringLibrary)
	{
		if (a_stringLibrary == null)
		{
			return string.Empty;
		}
		if (Key == null)
		{
			return string.Empty;
		}
		string text = a_stringLibrary.Localise(Key);
		foreach (PairContainer pairContainer in PairContainers)
		{
			if (pairContainer.Pair != null && !string.IsNullOrEmpty(pairContainer.Pair.Key))
			{
				// The preview shows each placeholder as the bound variable's ToString in braces,
				// not its runtime value.
				text = text.Replace("{" + pairContainer.Pair.Key + "}", "{" + pairContainer.Pair.Variable.ToString() + "}");
			}
		}
		return text;
	}

	public bool UpdatePairings(StringLibrary a_stringLibrary)
	{
		int count = PairContainers.Count;
		string text = a_stringLibrary.Localise(m_key);
		// keyStart is -1 outside a placeholder; a second '{' before a '}' cancels the open one, so
		// "{{x}" yields no key.
		int keyStart = -1;
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '{')
			{
				if (keyStart == -1)
				{
					keyStart = i + 1;
				}
				else
				{
					keyStart = -1;
				}
			}
			else if (text[i] == '}' && keyStart > -1)
			{
				int keyLength = i - keyStart;
				// Example: "Deal {dmg} to {tgt}" adds containers dmg and tgt if they are absent;
				// existing containers are never removed, even when their placeholder is gone.
				if (keyLength > 0)
				{
					string key = text.Substring(keyStart, keyLength);
					if (!PairContainers.Any((PairContainer c) => c.Key == key))
					{
						PairContainers.Add(new PairContainer(key));
					}
					keyStart = -1;
				}
			}
		}
		// True only when at least one container was added.
		return count != PairContainers.Count;
	}

	public void CheckConfig(string a_name, object a_context)
	{
		for (int i = 0; i < PairContainers.Count; i++)
		{
			PairContainer pairContainer = PairContainers[i];
			if (pairContainer != null)
			{
				Pair pair = pairContainer.Pair;
				if (pair != null)
				{
					BBParameter variable = pair.Variable;
					if (variable != null)
					{
						_ = variable.value;
					}
				}
			}
		}
	}

	public void Set(VariableString a_variableString, StringLibrary a_lib, IBlackboard a_bb, List<IBlackboard> a_nestedBbs)
	{
		// SetKey may add containers through UpdatePairings; the loop then needs a_variableString
		// to have at least as many containers, matched by index, each with a non-null Pair.
		SetKey(a_variableString, a_lib);
		for (int i = 0; i < PairContainers.Count; i++)
		{
			PairContainer pairContainer = a_variableString.PairContainers[i];
			PairContainer pairContainer2 = PairContainers[i];
			pairContainer2.Pair = pairContainer.Pair.Clone(a_bb, a_nestedBbs);
		}
	}

	public string GetValue(StringLibrary a_stringLibrary)
	{
		return ProcessPairContainers(GetValueUnprocessed(a_stringLibrary), a_stringLibrary);
	}

	public string GetValueUnprocessed(StringLibrary a_stringLibrary)
	{
		if (a_stringLibrary == null)
		{
			return string.Empty;
		}
		if (Key == null)
		{
			return string.Empty;
		}
		return a_stringLibrary.Localise(Key);
	}

	private string ProcessPairContainers(string a_result, StringLibrary a_lib)
	{
		foreach (PairContainer pairContainer in PairContainers)
		{
			// A container with no Pair falls back to its own key, so its placeholder becomes
			// *VAR*.
			a_result = a_result.Replace("{" + (pairContainer.Pair != null ? pairContainer.Pair.Key : pairContainer.Key) + "}", GetPairContainerValue(pairContainer, a_lib));
		}
		return a_result;
	}

	public static string GetPairContainerValue(PairContainer a_container, StringLibrary a_lib)
	{
		// Containers without a Pair, or whose variable reports isNull, render as *VAR*.
		if (a_container != null && a_container.Pair != null && !a_container.Pair.Variable.isNull)
		{
			return GetPairValue(a_container.Pair, a_lib);
		}
		return "*VAR*";
	}

	public static string GetPairValue(Pair a_pair, StringLibrary a_lib)
	{
		object value = a_pair.Variable.value;
		// A key ending in '%' treats the value as a boxed float fraction and shows a floored
		// percentage, e.g. 0.257 becomes 25.
		if (Enumerable.LastOrDefault(a_pair.Key) == '%')
		{
			value = Mathf.FloorToInt((float)value * 100f);
		}
		// LocalisationManager formats the value when an instance exists; otherwise plain ToString
		// is used.
		if (LocalisationManager.Instance != null)
		{
			return LocalisationManager.Instance.LocaliseParameter(value, a_lib);
		}
		return value.ToString();
	}

	public void SetKey(string a_key, StringLibrary a_stringLibrary)
	{
		// Pairings are rescanned only when the key actually changes and a library is supplied.
		if (m_key != a_key)
		{
			m_key = a_key;
			if (a_stringLibrary != null)
			{
				UpdatePairings(a_stringLibrary);
			}
		}
	}

	public void SetKey(IStringLibraryReader a_reader, StringLibrary a_stringLibrary = null)
	{
		// A null reader sets the key to an empty string.
		string a_key = string.Empty;
		if (a_reader != null)
		{
			a_key = a_reader.Key;
		}
		SetKey(a_key, a_stringLibrary);
	}

	public List<Change> GetVariableChanges()
	{
		List<Change> changes = new List<Change>();
		for (int i = 0; i < PairContainers.Count; i++)
		{
			PairContainer pairContainer = PairContainers[i];
			object newValue = pairContainer.Pair.Variable.value;
			// The first call for a container only records its value and reports nothing; later
			// calls report and record changes, but a value that becomes null is neither reported
			// nor recorded.
			if (m_cachedPairValues.TryGetValue(pairContainer, out object value))
			{
				if (newValue != null && !newValue.Equals(value))
				{
					changes.Add(new Change(pairContainer, value, newValue));
					m_cachedPairValues[pairContainer] = newValue;
				}
			}
			else
			{
				m_cachedPairValues.Add(pairContainer, newValue);
			}
		}
		return changes;
	}

	public static List<Change> GetVariableChanges(VariableString a_old, VariableString a_new)
	{
		List<Change> changes = new List<Change>();
		for (int i = 0; i < a_new.PairContainers.Count; i++)
		{
			PairContainer pc = a_new.PairContainers[i];
			// Containers are matched by Pair.Key, not by index, so both sides need non-null Pairs.
			PairContainer pairContainer = a_old.PairContainers.FirstOrDefault((PairContainer p) => p.Pair.Key == pc.Pair.Key);
			if (pairContainer != null)
			{
				object newValue = pc.Pair.Variable.value;
				// Compares against a_old's cache, so a container a_old never recorded yields no
				// change; the cache is not updated here.
				if (a_old.m_cachedPairValues.TryGetValue(pairContainer, out object value) && !Equals(newValue, value))
				{
					changes.Add(new Change(pc, value, newValue));
				}
			}
		}
		return changes;
	}

	public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
	{
		// Reports at most one problem per container through a_failCallback, checking container,
		// then pair, then variable, and carries on with the rest.
		for (int i = 0; i < PairContainers.Count; i++)
		{
			PairContainer pairContainer = PairContainers[i];
			if (pairContainer != null)
			{
				Pair pair = pairContainer.Pair;
				if (pair != null)
				{
					BBParameter variable = pair.Variable;
					if (variable != null)
					{
						if (variable.isNone)
						{
							a_failCallback(a_context, "VariableString has a variable that isNone");
						}
					}
					else
					{
						a_failCallback(a_context, "VariableString has a null variable");
					}
				}
				else
				{
					a_failCallback(a_context, "VariableString has a null pair");
				}
			}
			else
			{
				a_failCallback(a_context, "VariableString has a null pair container");
			}
		}
	}
}
