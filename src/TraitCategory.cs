/*
 * Defines trait categories as a tree. Each category has a localized name, child categories, trait
 * types to hide and a flag for filtering unseen traits. Static helpers search the tree by
 * reference: one tests whether a category lies under a root, and one gives its depth-first
 * position. TraitCategoryLink stores references to categories and resolves them through the asset
 * manager's category library.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TraitCategory : ScriptableObject, IStringLibraryOwner, IAsset, ISerializationCallbackReceiver
{
	[SerializeField, HideInInspector] private string							m_assetGuid;

	[SerializeField] private StringLink											m_name = new StringLink();
	[SerializeField] private TraitCategory[]									m_subCategories;
	[SerializeField] private List<Trait.Type>									m_hideTraitTypes = new List<Trait.Type>();
	[SerializeField] private bool												m_filterUnseen = false;

	[SerializeField] private bool												m_assetVisible;

	//-----------------------------------
	public StringLink Name => m_name;
    public TraitCategory[] SubCategories => m_subCategories;
    public List<Trait.Type> HideTraitTypes => m_hideTraitTypes;
	public bool FilterUnseen => m_filterUnseen;
	//-----------------------------------
	public static bool IncludesCategory(TraitCategory a_root, TraitCategory a_query)
	{
		if (object.ReferenceEquals(a_root, a_query))
		{
			return true;
		}
		
		// Matches by reference only, so two distinct assets with equal content never match.
		foreach (var subCategory in a_root.m_subCategories)
		{
			if (IncludesCategory(subCategory, a_query))
			{
				return true;
			}
		}

		return false;
	}
	
	public static int GetCategoryOrder(TraitCategory a_root, TraitCategory a_query, ref int a_counter)
	{
		if (object.ReferenceEquals(a_root, a_query))
		{
			return a_counter;
		}
		
		for (int i = 0; i < a_root.m_subCategories.Length; ++i)
		{
			// The counter goes up once for each visited node in pre-order. With root A whose
			// children are B (which has child C) and D, querying D from 0 gives B=1, C=2, D=3.
			// Int32.MaxValue means not found, and the counter keeps its advanced value.
			a_counter++;
			int count = GetCategoryOrder(a_root.m_subCategories[i], a_query, ref a_counter);
			if (count != Int32.MaxValue)
			{
				return count;
			}
		}

		return Int32.MaxValue;
	}

    //-----------------------------------
    public StringLibrary StringLibrary => TraitStringLibrary.Instance;

	public string AssetId => name;
	public string AssetGuid => m_assetGuid;

	public void OnAfterDeserialize() { }
	public void OnBeforeSerialize() { }
}

[Serializable]
public class TraitCategoryLink : AssetLink<TraitCategory>
{
	public override Type Type => typeof(TraitCategory);
	public override IAssetQuery<TraitCategory> AssetLibrary => AssetManager.Instance.TraitCategories;
}
