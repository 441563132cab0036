/*
 * Text helpers: a filter check where every non-empty filter must hold against the lower-cased
 * value, and whole-number formatting in a given culture.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class StringUtils
{
	private static CultureInfo m_currentCultureInfo;

	//------------------------------------------------------------------------
	public static bool Search( string[] a_searchStrings, string a_value )
	{
		if ( a_searchStrings != null && a_searchStrings.Length > 0 )
		{
			string tempValue = a_value.ToLower();

			foreach ( string tempFilter in a_searchStrings )
			{
				if ( string.IsNullOrEmpty( tempFilter ) )
				{
				  continue;
				}

				string searchFilter = tempFilter;

				bool inverseSearch = ( tempFilter.FirstOrDefault() == '-' );

				if ( inverseSearch )
				{
				  searchFilter = tempFilter.Substring( 1 );
				}

				// A plain filter fails when it is absent and a '-' filter fails when it is
				// present; a lone '-' rejects nothing. E.g. {"sword", "-iron"} accepts "Steel
				// Sword", since its lowered form contains "sword" and not "iron".
				if ( ( !string.IsNullOrEmpty( searchFilter ) && tempValue.Contains( searchFilter ) ) == inverseSearch )
				{
				  return false;
				}
			}
		}

		return true;
	}

	//------------------------------------------------------------------------
	public static string FormatNumberToCulture( CultureInfo a_culture, float a_number )
	{
		// n0 rounds to no decimals and adds the culture's group separator, e.g. 1234.6 becomes
		// 1,235 in en-US.
		return String.Format( a_culture, "{0:n0}", a_number );
	}
}
