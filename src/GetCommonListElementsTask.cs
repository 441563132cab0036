/*
 * Appends to the target list each element of list A that list B also contains, keeping A's order.
 * An element repeated in A is appended each time, the target is not cleared first, and Contains
 * uses the default equality of T.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class GetCommonListElementsTask<T> : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<System.Collections.Generic.List<T>> m_listA = new BBParameter<System.Collections.Generic.List<T>>();

	[SerializeField, HideInInspector]
	public BBParameter<System.Collections.Generic.List<T>> m_listB = new BBParameter<System.Collections.Generic.List<T>>();

	[SerializeField, HideInInspector]
	public BBParameter<System.Collections.Generic.List<T>> m_targetList = new BBParameter<System.Collections.Generic.List<T>>();

	protected override void OnExecute()
	{
		for (var i = 0; i < m_listA.value.Count; i++)
		{
			var elem = m_listA.value[i];
			if (m_listB.value.Contains(elem))
			{
				m_targetList.value.Add(elem);
			}
		}

		EndAction();
	}
}
