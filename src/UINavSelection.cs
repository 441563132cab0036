/*
 * Counts as valid only while neither the Menu nor the Dialogue selection has a selected group or a
 * hovered object.
 */
using UnityEngine;

public class UINavSelection : UISelection
{
	public override bool IsValid 
	{
		get
		{
			UISelection menuSelection = UISelectionManager.GetSelection(SelectionCategory.Menu);
			UISelection dialogueSelection = UISelectionManager.GetSelection(SelectionCategory.Dialogue);

			return 
				menuSelection.SelectedGroup == null && menuSelection.HoveredObject == null &&
				dialogueSelection.SelectedGroup == null && dialogueSelection.HoveredObject == null;
		}
	}
	
	public override void SetControllerNavObject(UISelectable a_selectable) 
	{

	}

	protected override void Start() 
	{
		// The base registration is called directly because this class's own Register and
		// Deregister overrides do nothing.
		base.RegisterInputEvents();
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.DeregisterInputEvents();
	}
	
	public override void RegisterInputEvents()
	{

	}
	
	public override void DeregisterInputEvents()
	{

	}
}
