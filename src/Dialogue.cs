/*
 * A menu that builds its body and option buttons from serialized data and takes control of UI
 * selection while it is on the menu stack. Show instantiates the prefab under the dialogue root
 * and calls Init. Init creates the UIDialogue, pushes this menu and locks selection onto its
 * group. The Set methods forward to the UI by option index. Close releases the selection locks and
 * pops this menu. It then resumes selection on whichever Dialogue is now on top of the dialogue
 * stack, so stacked dialogues hand input back down one at a time.
 */
using System;
using UnityEngine;

public class Dialogue : Menu
{
	//============================================================
	//	MEMBERS
	//============================================================
	[SerializeField] private UIDialogue m_uiPrefab = null;
	[SerializeField] private StringLink m_text = null;
	[SerializeField] private OptionData[] m_optionData = null;

	private UIDialogue m_ui = null;

	//============================================================
	//	GET / SET
	//============================================================
	public UIDialogue UIPrefab { get { return m_uiPrefab; } }
	public StringLink Text { get { return m_text; } }

	//============================================================
	//	STATIC
	//============================================================
	public static Dialogue Show(Dialogue a_prefab)
	{
		Dialogue dialogue = ObjectUtils.Instantiate(a_prefab, MenuManager.Instance.DialogueRoot, true);
		dialogue.Init();

		return dialogue;
	}

	/// <summary>
	/// This is only a reference null check on the argument.
	/// </summary>
	public static bool IsOpen(Dialogue a_dialogue)
	{
		return a_dialogue != null;
	}

	public override void Start()
	{
		base.Start();
		UIManager.Instance.TriggerEffect("dialogue_open");
	}

	//============================================================
	//	INIT
	//============================================================
	private void Init()
	{
		m_ui = ObjectUtils.Instantiate(m_uiPrefab, transform, true);
		m_ui.Setup(this, m_text, m_optionData);

		// The UI is instantiated before this, so transitions are gathered with the buttons already
		// in place.
		GetLocalTransitions();

		MenuManager.Instance.Push(this);
		// A dialogue with no option buttons is dismissed by whatever triggers the group's select
		// action, because there is no button to close it.
		if (m_ui.Buttons.Count == 0)
		{
			m_ui.SelectableGroup.SelectAction = (UISelectable s) =>
			{
				Close();
			};
		}

		// This runs after Push so that the newly pushed dialogue takes the selection group.
		ResumeSelection();
	}

	//============================================================
	//	GLUE
	//============================================================
	public void SetText(IStringLibraryReader a_text, params object[] a_params)
	{
		m_ui.SetText(a_text, a_params);
	}

	public void SetOptionLabel(int a_optionIndex, IStringLibraryReader a_reader, params object[] a_params)
	{
		m_ui.SetOptionLabel(a_optionIndex, a_reader, a_params);
	}
	
	public void SetOptionAction(int a_optionIndex, System.Action a_action)
	{
		m_ui.SetOptionAction(a_optionIndex, this, a_action);
	}
	
	public void SetOptionEnabled(int a_optionIndex, bool a_enabled)
	{
		m_ui.SetOptionEnabled(a_optionIndex, a_enabled);
	}
	
	public void Close()
	{
		// These undo the locks that ResumeSelection placed, so that the group can be cleared and
		// another dialogue can take over.
		UISelection.UnlockHoveredObject(m_ui.SelectableGroup);
		UISelection.UnlockGroup(m_ui.SelectableGroup);
		UISelection.TryClearGroup(m_ui.SelectableGroup);

		m_ui.SelectableGroup.enabled = false;

		MenuManager.Instance.Pop(Priority);

		// Closing a nested dialogue gives input back to the one beneath it. Without this step,
		// selection would stay cleared.
		MenuStack stack = MenuManager.Instance.GetStack(MenuManager.StackPriority.Dialogue);
		if(stack.CurrentMenu() != null && stack.CurrentMenu() is Dialogue)
		{
			Dialogue cachedDialogue = stack.CurrentMenu() as Dialogue;
			cachedDialogue.ResumeSelection();
		}
	}

	/// <summary>
	/// This unlocks first so that TrySetGroup can succeed even when this group was left locked. The
	/// group is locked only when it was actually taken.
	/// </summary>
	public void ResumeSelection()
	{
		UISelection.UnlockHoveredObject(m_ui.SelectableGroup);
		UISelection.UnlockGroup(m_ui.SelectableGroup);
		if(UISelection.TrySetGroup(m_ui.SelectableGroup))
		{
			UISelection.LockGroup(m_ui.SelectableGroup);
		}

		// With no buttons, hover is forced onto the default selectable (if there is one) and
		// pinned there.
		if (m_ui.Buttons.Count == 0)
		{
			if (m_ui.SelectableGroup.DefaultSelectable != null)
			{
				UISelection.TryHover(m_ui.SelectableGroup.DefaultSelectable);
			}
			UISelection.LockHoveredObject(m_ui.SelectableGroup);
		}
	}

	[Serializable]
	public class OptionData
	{
		[SerializeField]
		public VariableStringComponent Text = null;
	}
}
