/*
 * Base component for trait resources. Subclasses supply the requirement string, its format
 * parameters and the string library, while this class exposes the object's blackboard and binds
 * blackboard parameter fields.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class TraitResource : MonoBehaviour, IStringLibraryOwner
{
	public abstract IStringLibraryReader Requirement { get; }
	public abstract object[] RequirementParams { get; }
	public abstract StringLibrary StringLibrary { get; }

	public Blackboard Blackboard => GetComponent<Blackboard>();

	public void UpdateBBFields(IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards = null)
	{
		BBParameter.SetBBFields(this, a_blackboard, a_nestedBlackboards);
	}
}
