using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Static class that gathers data for keywords in a single place for quick access.
/// </summary>
public static class Keywords
{

	/// <summary>
	/// Gets data about a specific keyword. No keywords are currently mapped to data objects.
	/// </summary>
	/// <param name="a_keyword">Keyword to get detailed data for.</param>
	/// <returns>Always "null", as no data is mapped.</returns>
	public static KeywordData GetData( Keyword a_keyword )
	{
		return null;
	}

	/// <summary>
	/// Gets a unique set of keywords from a given object, gathering all relevant child-parent data.
	/// </summary>
	/// <param name="a_owner">Owner of keywords to search through.</param>
	/// <returns>Set of keywords that is unique in comparison to each other.</returns>
	public static IEnumerable<Keyword> GetDistinctKeywords( IKeywordOwner a_owner )
	{
		List<Keyword> usedKeywords = new List<Keyword>();
		foreach ( Keyword keyword in a_owner.Keywords )
		{
			KeywordData data = Keywords.GetData( keyword );
			if ( data != null )
			{
				IEnumerable<Keyword> parentKeywords = Keywords.GetParentKeywords( data );

				foreach ( Keyword parentKeyword in parentKeywords )
				{
					if ( !usedKeywords.Contains( parentKeyword ) )
					{
						usedKeywords.Add( parentKeyword );
						yield return parentKeyword;
					}
				}
			}

			if ( !usedKeywords.Contains( keyword ) )
			{
				usedKeywords.Add( keyword );
				yield return keyword;
			}
		}
	}

	/// <summary>
	/// Gets the keywords of all parents of a data object, nearest parent first.
	/// </summary>
	/// <param name="a_data">Data object whose parent chain is walked.</param>
	/// <returns>Keywords of each parent in the chain.</returns>
	static private IEnumerable<Keyword> GetParentKeywords( KeywordData a_data )
	{
		if ( a_data.Parent != null )
		{
			yield return a_data.Parent.Keyword;

			foreach ( Keyword parentKeyword in GetParentKeywords( a_data.Parent ) )
			{
				yield return parentKeyword;
			}
		}
	}
}
