/*
 * Reflection and cloning helpers: concrete types assignable to a type within that type's assembly,
 * a dictionary copy that clones each value, a field lookup up the base-type chain, and the first
 * attribute of a given type on a field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class TypeUtils : MonoBehaviour
{
	//------------------------------------------------------------------------
	public static List<Type> GetAllAssignableTypes(Type a_type)
	{
		List<Type> types = new List<Type>();

		// Only a_type's own assembly is scanned. a_type itself is included when it is concrete,
		// and interfaces are excluded as abstract.
		Type[] assemblyTypes = a_type.Assembly.GetTypes();
		foreach (var assemblyType in assemblyTypes)
		{
			if (a_type.IsAssignableFrom(assemblyType) && !assemblyType.IsAbstract)
				types.Add(assemblyType);
		}

		return types;
	}

	//------------------------------------------------------------------------
	public static Dictionary<TKey,TValue> DeepCloneDictionary<TKey,TValue>(Dictionary<TKey,TValue> a_original, Func<TValue, TValue> a_cloneValue)
	{
		// Keys are reused as they are, and the new dictionary uses the default comparer rather
		// than a_original's.
		Dictionary<TKey,TValue> clone = new Dictionary<TKey,TValue>();
		foreach (var pair in a_original)
			clone.Add(pair.Key, a_cloneValue(pair.Value));

		return clone;
	}

	//------------------------------------------------------------------------
	public static FieldInfo GetFieldRecursive(Type a_type, string a_fieldName)
	{
		if (a_type == null)
			return null;

		// DeclaredOnly plus recursion into BaseType finds private fields declared on base classes,
		// which a single GetField misses; the chain ends with null after object.
		FieldInfo fieldInfo = a_type.GetField(a_fieldName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (fieldInfo != null)
			return fieldInfo;

		return GetFieldRecursive(a_type.BaseType, a_fieldName);
	}

	//------------------------------------------------------------------------
	public static T GetAttribute<T>(FieldInfo a_fieldInfo) where T : Attribute
	{
		// Passing false skips inherited attributes. The first match is returned, or null if none
		// matches.
		foreach (var attribute in a_fieldInfo.GetCustomAttributes(false))
		{
			T attributeT = attribute as T;
			if (attributeT != null)
				return attributeT;
		}
		return null;
	}
}
