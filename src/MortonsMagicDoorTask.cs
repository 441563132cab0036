/*
 * Shows a one-item selectable group whose select and cancel actions decide the outcome. Confirming
 * blocks selection, stores the map's exit slot in m_exitSlot and runs m_confirmTask, ending when
 * that task completes. Without a confirm task it ends at once. Cancelling blocks selection and
 * ends. OnStop destroys the created GameObject, which holds both the group and the selectable.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Morton's Magic Door"), Category("Bespoke")]
public class MortonsMagicDoorTask : ActionTask, ITaskHolder
{
	[SerializeField, HideInInspector, RequiredField]
	public BBParameter<MapLayoutSlot> m_exitSlot;
	[SerializeField, HideInInspector]
	public ActionTask m_confirmTask;
	private UISelectable m_selectable;
	[SerializeField, HideInInspector] public StringLink m_title = new StringLink();
	[SerializeField, HideInInspector] public StringLink m_select = new StringLink();
	[SerializeField, HideInInspector] public StringLink m_cancel = new StringLink();

	protected override void OnExecute()
	{
		GameObject selectableObj = new GameObject("Colbjorn Selectable");
		// The group and the selectable share one GameObject, so destroying it in OnStop removes
		// both.
		UISelectableGroup selectableGroup = selectableObj.AddComponent<UISelectableGroup>();
		selectableGroup.ContextStringLibrary = ((IStringLibraryOwner)ownerSystem).StringLibrary;
		selectableGroup.TitleContextText = m_title;
		selectableGroup.SelectContextText = m_select;
		selectableGroup.SelectAction = OnConfirmed;
		selectableGroup.CancelContextText = m_cancel;
		selectableGroup.CancelAction = OnCancelled;

		m_selectable = selectableObj.AddComponent<UISelectable>();
		selectableGroup.Add(m_selectable);
		selectableGroup.DefaultSelectable = m_selectable;

		UISelection.UnlockGroup(selectableGroup);
		if (UISelection.TrySetGroup(selectableGroup))
		{
			UISelection.LockGroup(selectableGroup);
			UISelection.LockHoveredObject(selectableGroup);
		}
	}
	protected override void OnStop()
	{
		base.OnStop();
		m_selectable.gameObject.Destroy();
		m_selectable = null;
	}
	private void OnConfirmed(UISelectable a_selectable)
	{
		UISelection.BlockSelection(m_selectable.Group);

		if (m_confirmTask != null)
		{
			// Written before the confirm task runs so that task can read it; it is set only when a
			// confirm task exists.
			m_exitSlot.value = Map.Instance.MapLayout.ExitSlot;
			m_confirmTask.ExecuteAction(agent, OnConfirmTaskCompleted);
		}
		else
		{
			OnConfirmTaskCompleted(true);
		}
	}
	private void OnCancelled(UISelectable a_selectable)
	{
		UISelection.BlockSelection(m_selectable.Group);
		EndAction();
	}
	private void OnConfirmTaskCompleted(bool a_success)
	{
		// The success flag is ignored; the action ends either way.
		EndAction();
	}
	public IEnumerable<Task> Tasks
	{
		get
		{
			if (m_confirmTask != null)
			{
				yield return m_confirmTask;

				foreach (Task task in GetTasks(m_confirmTask))
					yield return task;
			}
		}
	}
}
