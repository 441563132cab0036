/*
 * Advances the enumerator by one step and returns whether it produced another item.
 */
using System.Collections;
using System.Collections.Generic;

public class QuickCoroutine
{
	public static bool Process(IEnumerator a_enumerator, bool a_quick)
	{
		bool haveMore = a_enumerator.MoveNext();
		
		return haveMore;
	}
}
