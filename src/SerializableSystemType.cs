using System;
using UnityEngine;

/// <summary>
/// Provides the ability to serialise a System Type so it can be used 
/// by the Unity inspector. The Unity ISerialisationCallbackReciever does 
/// not work on System.Type, however we can implement a wrapper class 
/// around it and have it recieve the callbacks on behalf of the type. 
/// This means the Type can be inspected by the Inspector, and the 
/// properties that need to be stored are correctly serialised.
/// </summary>
[Serializable]
public class SerializableSystemType
{
	//------------------------------------------------------------------------
	/// <summary>
	/// Constructor to create a serialisable instance of an existing System Type.
	/// </summary>
	public SerializableSystemType(Type _SystemType)
	{
		// _SystemType must not be null, because its Name is read immediately.
		this.m_SystemType = _SystemType;
		this.m_Name = _SystemType.Name;
		// Only this string is used to rebuild the Type. Name and AssemblyName are stored but never
		// read back into a Type.
		this.m_AssemblyQualifiedName = _SystemType.AssemblyQualifiedName;
		this.m_AssemblyName = _SystemType.Assembly.FullName;
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// The name of the type.
	/// </summary>
	public string Name { get { return m_Name; } }
	/// <summary>
	/// The full name of the type, including the assembly and namespace name.
	/// </summary>
	public string AssemblyQualifiedName { get { return m_AssemblyQualifiedName; } }
	/// <summary>
	/// The full name of the assembly.
	/// </summary>
	public string AssemblyName { get { return m_AssemblyName; } }
	/// <summary>
	/// The actual System Type this class serialises
	/// </summary>
	public Type SystemType 
	{
		get 
		{
			if (m_SystemType == null) 
				GetSystemType();

			return m_SystemType;
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// Recreates the original Type from the remembered properties.
	/// 
	/// For some reason it doesn't matter what the assembly version is for the Type
	/// to still come back properly.
	/// </summary>
	private void GetSystemType()
	{
		string fullTypeName = m_AssemblyQualifiedName;

		// Type.GetType returns null for a name it cannot resolve, so SystemType then returns null
		// and retries the lookup on every access.
		m_SystemType = Type.GetType(fullTypeName);
	}

	//------------------------------------------------------------------------
	[SerializeField]
	private string m_Name;
	[SerializeField]
	private string m_AssemblyQualifiedName;
	[SerializeField]
	private string m_AssemblyName;

	/// <summary>
	/// Not serialized, so it is null after deserialization until SystemType rebuilds it on first
	/// access.
	/// </summary>
	private Type m_SystemType = null;
}
