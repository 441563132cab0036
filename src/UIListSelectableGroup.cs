/*
 * Keeps a group's selectables linked as a straight chain along one axis, so controller navigation
 * steps to the previous or next item. Add and Remove first pull the group's fallthrough selectable
 * out of the list, relink the rest, set the default to the first item, and then append the
 * fallthrough at the end, so it is never linked into the chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIListSelectableGroup : UISelectableGroup 
{
	private enum Direction
	{
		Horizontal,
		Vertical
	}

	[SerializeField]
	private Direction m_direction = Direction.Horizontal;

	public override void Add(UISelectable a_selectable, int a_index) 
	{
		base.Add(a_selectable, a_index);

		UISelectable fallthroughSelectable = FallthroughSelectable;
		if(fallthroughSelectable != null)
		{
			int fallthroughIndex = Selectables.IndexOfRef(fallthroughSelectable);

			// If the fallthrough selectable is not in the list, it is dropped here and is not
			// appended afterwards.
			if(fallthroughIndex != -1)
			{
				Selectables.RemoveAt(fallthroughIndex);
			}
			else
			{
				//Was not a valid fallthrough selectable
				fallthroughSelectable = null;
			}
		}
		
		// Only the new item is relinked, which also fixes its two neighbours' links back to it.
		SetSelectable(a_index);

		if(Selectables.Count == 1)
		{
			DefaultSelectable = Selectables[0];
		}

		if(fallthroughSelectable != null)
		{
			Selectables.Add(fallthroughSelectable);
		}
	}
	
	public override void Remove(UISelectable a_selectable) 
	{
		base.Remove(a_selectable);
		
		UISelectable fallthroughSelectable = FallthroughSelectable;
		if(fallthroughSelectable != null)
		{
			int fallthroughIndex = Selectables.IndexOfRef(fallthroughSelectable);
			
			if(fallthroughIndex != -1)
			{
				Selectables.RemoveAt(fallthroughIndex);
			}
			else
			{
				//Was not a valid fallthrough selectable
				fallthroughSelectable = null;
			}
		}

		// A removal can leave a gap anywhere in the list, so every remaining item is relinked.
		for(int i = 0; i < Selectables.Count; ++i)
		{
			SetSelectable(i);
		}
		
		if(Selectables.Count > 0)
		{
			DefaultSelectable = Selectables[0];
		}
		else
		{
			DefaultSelectable = null;
		}

		if(fallthroughSelectable != null)
		{
			Selectables.Add(fallthroughSelectable);
		}
	}
	
	/// <summary>
	/// For the horizontal list [A,B,C], SetSelectable(1) sets B.left=A, A.right=B, B.right=C and
	/// C.left=B; the links on the other axis are never touched.
	/// </summary>
	private void SetSelectable(int a_index) 
	{
		UISelectable item = Selectables[a_index];

		//Select previous objects
		if(a_index > 0)
		{
			UISelectable previousItem = Selectables[a_index-1];

			switch(m_direction)
			{
			case Direction.Horizontal:
				item.selectOnLeft = previousItem;
				previousItem.selectOnRight = item;
				break;
			case Direction.Vertical:
				item.selectOnUp = previousItem;
				previousItem.selectOnDown = item;
				break;
			}
		}
		else
		{
			// The first item gets no left or up link, and the last item gets no right or down
			// link.
			switch(m_direction)
			{
			case Direction.Horizontal:
				item.selectOnLeft = null;
				break;
			case Direction.Vertical:
				item.selectOnUp = null;
				break;
			}
		}

		//Select next objects
		if(a_index < Selectables.Count-1)
		{
			UISelectable nextItem = Selectables[a_index+1];

			switch(m_direction)
			{
			case Direction.Horizontal:
				item.selectOnRight = nextItem;
				nextItem.selectOnLeft = item;
				break;
			case Direction.Vertical:
				item.selectOnDown = nextItem;
				nextItem.selectOnUp = item;
				break;
			}
		}
		else
		{
			switch(m_direction)
			{
			case Direction.Horizontal:
				item.selectOnRight = null;
				break;
			case Direction.Vertical:
				item.selectOnDown = null;
				break;
			}
		}
	}
}
