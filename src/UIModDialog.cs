/*
 * Runs a dialog that lets the player pick a save slot and set up its mods. Display remembers the
 * current save slot and the callbacks, pushes the menu, shows one pip per profile slot and chooses
 * a starting slot. Choosing a pip saves the previously selected profile if it has data, switches
 * ProfileManager to the new slot, and sets a dialog state from the slot's data. Each dialog state
 * and info-panel state owns a set of container transforms, and changing state swaps which ones are
 * active. The primary nav bar's F3 button becomes Continue or Create to match the state. Back
 * restores the starting slot and calls the close callback, and Continue keeps the new slot and
 * calls the play callback.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using UnityEngine;

public class UIModDialog : MonoBehaviour {

	#region Enums

	/// <summary>
	/// Represents the various states of this dialog.
	/// </summary>
	[Serializable]
	public enum ModDialogState {
		Init,
		ModSlot,
		EmptySlot,
		NoSlots,
		NotMotSlot
	}

	/// <summary>
	/// Represents the various states of this info panel.
	/// </summary>
	[Serializable]
	public enum InfoPanelState {
		Init,
		SteamMods,
		NonSteamMods,
		ModInfo
	}

	#endregion

	#region Structs

	/// <summary>
	/// Stores the state transition information.
	/// </summary>
	[Serializable]
	public struct ModDialogStateContainer {
		/// <summary>
		/// SetState looks up the first entry with this State; a state with no entry gives a default
		/// struct whose null Containers ChangeContainerState skips.
		/// </summary>
		public ModDialogState State;
		public Transform[] Containers;
	}

	/// <summary>
	/// Stores the state transition information.
	/// </summary>
	[Serializable]
	public struct InfoPanelStateContainer {
		/// <summary>
		/// Looked up by SetInfoPanelState the same way as ModDialogStateContainer, so a missing
		/// entry means no containers.
		/// </summary>
		public InfoPanelState State;
		public Transform[] Containers;
	}

	#endregion

    #region Member Variables

    [Header("Menu")]
    [SerializeField] private Menu m_menu;

	[Header("Selected Mod Display")]
	[SerializeField] private UILabel m_slotNumberLabel;
	[SerializeField] private UILabel m_slotNameLabel;
	[SerializeField] private UILabel m_slotPercentLabel;
	[SerializeField] private UILabel m_slotLastSavedLabel;
	[SerializeField] private UISprite m_slotIconSprite;
	[SerializeField] private UISaveSlotContainer.SlotDefaults m_selectedModDefaults;

	[Header("Containers")]
	[SerializeField] private ModDialogStateContainer[] m_stateContainers;
	[SerializeField] private InfoPanelStateContainer[] m_infoPanelStateContainers;
	[SerializeField] private Transform m_percentTransform;

	[Header("Components")]
	[SerializeField] private PipMenu m_pipMenu;
	[SerializeField] private UIModFeaturePanel m_modFeaturePanel;
	[SerializeField] private UIModConfig m_modConfig;

	[Header("ModInfo")]
	[SerializeField] private UIScrollView m_modInfoScrollView;
	[SerializeField] private UISelectable m_modInfoScrollViewBG;

	[Header("String Links")]
	[SerializeField] private StringLink m_continueString;
	[SerializeField] private StringLink m_createString;

	[Header("Prefabs")]
	[SerializeField] private UISaveSlotPercentItem m_percentItemPrefab;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null once the dialog is destroyed.
	/// </summary>
	private static UIModDialog m_instance = null;
	private SlotData m_currentSelectedData = null;
	/// <summary>
	/// Rebuilt by each Display; pip ids index straight into this list.
	/// </summary>
	private List<SlotData> m_validModSlots;
	/// <summary>
	/// Starts at Init, so the first SetState uses Init's containers, if any, as the ones to turn
	/// off.
	/// </summary>
	private ModDialogState m_state = ModDialogState.Init;
	private InfoPanelState m_infoPanelState = InfoPanelState.Init;
	private Action m_onCloseCallback = null;
	private Action m_onPlayCallback = null;
	/// <summary>
	/// The save slot that was active when Display was called, written back to ProfileManager when
	/// Back is pressed.
	/// </summary>
	private int m_startingSaveSlot = -1;
	/// <summary>
	/// Passed by ref to UISaveSlotContainer.DrawAddonProgress so that call can replace the array
	/// between refreshes.
	/// </summary>
	private UISaveSlotPercentItem[] m_slotPercentItems;

	#endregion

	#region Getters / Setters

	public static UIModDialog Instance { get { return m_instance; } }
	/// <summary>
	/// Calls GetComponent on every access instead of caching the result.
	/// </summary>
	public UISelectableGroup SelectableGroup { get { return GetComponent<UISelectableGroup>(); } }

	#endregion

	#region MonoBehaviour Functions

	private void Awake() {
        m_instance = this;
        m_pipMenu.OnPipSelected += HandleOnPipSelected;
		m_modConfig.OnToggleInfo += HandleOnToggleInfo;
		m_modInfoScrollViewBG.ScrollAction = OnInfoScrolled;
		// Cancel input on the group goes to OnBackPressed, which closes the dialog.
		SelectableGroup.CancelAction = OnBackPressed;
	}

	private void OnEnable() {
		UIInputManager.OnInputButton += OnInputButton;
	}
	
	private void OnDisable() {
		UIInputManager.OnInputButton -= OnInputButton;
	}

	private void OnDestroy() {
		m_instance = null;
	}

	#endregion

	#region State Transition

	/// <summary>
	/// Turns off the containers of every state in both tables, so the state changes that follow
	/// start from nothing visible.
	/// </summary>
	private void DisableAllContainers() {
		foreach(ModDialogStateContainer stateContainer in m_stateContainers) {
			foreach(Transform container in stateContainer.Containers) {
				container.gameObject.SetActive(false);
			}
		}

		foreach(InfoPanelStateContainer infoPanelStateContainer in m_infoPanelStateContainers) {
			foreach(Transform container in infoPanelStateContainer.Containers) {
				container.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Turns off containers that are only in a_from and turns on every container in a_to; shared
	/// ones stay on, so from {A, B} to {B, C} turns A off and leaves B and C on.
	/// </summary>
	public void ChangeContainerState(Transform[] a_from, Transform[] a_to) {
		if(a_from != null) {
			foreach(Transform container in a_from) {
				if(a_to != null) {
					if(!a_to.Contains(container)) {
						container.gameObject.SetActive(false);
					}
				} else {
					container.gameObject.SetActive(false);
				}
			}
		}

		if(a_to != null) {
			foreach(Transform container in a_to) {
				container.gameObject.SetActive(true);
			}
		}
	}

    #endregion

    #region Input Functions

	/// <summary>
	/// Next and Prev inputs step the pip menu through the slots.
	/// </summary>
	private void OnInputButton(InputButton a_inputButton) {
		if(a_inputButton == InputButton.Next) {
			m_pipMenu.Next();
		} else if(a_inputButton == InputButton.Prev) {
			m_pipMenu.Prev();
		}
	}

    #endregion

    #region Display Functions

    /// <summary>
    /// A negative default for a_selectedSlot means no preferred slot, so GetMostValidSlot falls
    /// back to the most recent save.
    /// </summary>
    public void Display(Action a_onCloseCallback, Action a_onPlayCallback, int a_selectedSlot = -1) {
		DisableAllContainers();
		m_startingSaveSlot = ProfileManager.Instance.SaveSlot;
		m_onCloseCallback = a_onCloseCallback;
		m_onPlayCallback = a_onPlayCallback;
		transform.localPosition = Vector3.zero;
		MenuManager.Instance.Push(m_menu);
		m_validModSlots = GetModSlots();
		m_pipMenu.Init(m_validModSlots.Count);

		SlotData mostValidSlot = GetMostValidSlot(a_selectedSlot);
		// -1 when no slot was chosen, which happens only when the slot list is empty.
		int selectedSlot = GetIndexForData(mostValidSlot);

		if(selectedSlot != -1) {
			m_pipMenu.SelectPip(selectedSlot);
			RefreshSelection();
		} else {
			//There are no valid save slots so block selection, there will be a populated selectable on escape aka Back
			SetState(ModDialogState.NoSlots);
			RefreshSelection();
			UISelection.TryHover(SelectableGroup.FallthroughSelectable);
		}

		// The info panel returns to the SteamMods view on every Display, whatever it showed last
		// time.
		SetInfoPanelState(InfoPanelState.SteamMods);

		m_modFeaturePanel.Init();
	}

	/// <summary>
	/// Unlocks the group before trying to make it current, then locks it only if that worked, and
	/// selects the first mod in the config.
	/// </summary>
	private void RefreshSelection() {
		UISelection.UnlockGroup(SelectableGroup);
		if(UISelection.TrySetGroup(SelectableGroup, false)) {
			UISelection.LockGroup(SelectableGroup);
		}

		m_modConfig.SelectFirstMod();
	}

	private void PauseSelection() {
		UISelection.BlockSelection(SelectableGroup);
	}

	/// <summary>
	/// Switches ProfileManager's save slot and player profile to the chosen slot before setting a
	/// state: no ProfileData means EmptySlot, and UsesMods picks ModSlot or NotMotSlot.
	/// </summary>
	private void SelectData(SlotData a_selectedData) {
		UI2D.Instance.PrimaryNavBar.ClearF2Button();

		m_currentSelectedData = a_selectedData;
		if(m_currentSelectedData == null) {
			SetState(ModDialogState.NoSlots);
		} else {
			ProfileManager.Instance.SaveSlot = m_currentSelectedData.SlotIndex;
			ProfileManager.Instance.SetPlayerProfile(ProfileManager.Instance.SaveSlot);

			if(m_currentSelectedData.ProfileData != null) {
				if(m_currentSelectedData.UsesMods) {//Mod
					SetState(ModDialogState.ModSlot);
				} else {//Not Mod
					SetState(ModDialogState.NotMotSlot);
				}
			} else {//this slot is an Empty Slot
				SetState(ModDialogState.EmptySlot);
			}
		}
	}

	/// <summary>
	/// m_state is updated before RefreshDisplayedMod, which branches on it; setting the same state
	/// again leaves its containers on and still clears and refreshes.
	/// </summary>
	private void SetState(ModDialogState a_state) {
		ModDialogState oldState = m_state;
		m_state = a_state;

		m_modConfig.Clear();

		ModDialogStateContainer oldStateContainer = m_stateContainers.FirstOrDefault(c => c.State == oldState);
		ModDialogStateContainer newStateContainer = m_stateContainers.FirstOrDefault(c => c.State == m_state);

		ChangeContainerState(oldStateContainer.Containers, newStateContainer.Containers);

		RefreshDisplayedMod();
	}

	private void SetInfoPanelState(InfoPanelState a_infoPanelState) {
		InfoPanelState oldState = m_infoPanelState;
		m_infoPanelState = a_infoPanelState;

		InfoPanelStateContainer oldStateContainer = m_infoPanelStateContainers.FirstOrDefault(c => c.State == oldState);
		InfoPanelStateContainer newStateContainer = m_infoPanelStateContainers.FirstOrDefault(c => c.State == m_infoPanelState);

		ChangeContainerState(oldStateContainer.Containers, newStateContainer.Containers);
	}

	private void OnInfoScrolled(UISelectable a_selectable, float a_delta) {
		m_modInfoScrollView.Scroll(a_delta);
	}

	/// <summary>
	/// Only ModSlot and NotMotSlot fill in the slot details, and the slot number is shown from 1,
	/// so SlotIndex 0 shows "1".
	/// </summary>
	private void RefreshDisplayedMod() {
		if(m_state == ModDialogState.ModSlot || m_state == ModDialogState.NotMotSlot) {
			m_slotNumberLabel.text = (m_currentSelectedData.SlotIndex + 1).ToString();
			UISaveSlotContainer.SetSlotDisplay(m_currentSelectedData, m_selectedModDefaults, m_slotIconSprite, m_slotNameLabel, m_slotPercentLabel, null, m_slotLastSavedLabel);
			UISaveSlotContainer.DrawAddonProgress(m_currentSelectedData, ref m_slotPercentItems, m_percentItemPrefab, m_percentTransform);

			if(m_state == ModDialogState.ModSlot) {
				// Mod config waits until the menu has finished transitioning, polled by
				// RefreshAfterTransition.
				if(m_menu.IsTransitioning) {
					StartCoroutine(RefreshAfterTransition());
				} else {
					OnTransitionComplete();
				}

			}

			SetInfoPanelState(InfoPanelState.SteamMods);
		}

		// ModSlot and NotMotSlot get Continue on F3, EmptySlot gets Create, and any other state
		// clears F3.
		switch(m_state) {
			case ModDialogState.ModSlot:
				ShowContinue(true);
				break;
			case ModDialogState.EmptySlot:
				ShowCreate(true);
				break;
			case ModDialogState.NotMotSlot:
				ShowContinue(true);
				break;
			default:
				SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
				navBar.ClearF3Button();
				break;
		}
	}

	private IEnumerator RefreshAfterTransition() {
		// Checks once per frame until the transition ends.
		while(m_menu.IsTransitioning) {
			yield return null;
		}
		OnTransitionComplete();
	}

	private void OnTransitionComplete() {
		// Checks again because the menu may have closed or the state changed while the coroutine
		// waited.
		if(m_menu.isActiveAndEnabled && m_state == ModDialogState.ModSlot) {
			m_modConfig.Display();
			m_modConfig.SelectFirstMod();
			StartCoroutine(DelayRefresh());
		}
	}

	/// <summary>
	/// Refreshes the mod config one frame after Display and SelectFirstMod.
	/// </summary>
	private IEnumerator DelayRefresh() {
		yield return null;
		m_modConfig.Refresh();
	}

	#endregion

	#region Event Handlers

	private void HandleOnPipSelected(int a_id) {
        // Saves the outgoing slot before SelectData switches ProfileManager, and only when that
        // slot has profile data.
        if (m_currentSelectedData != null && m_currentSelectedData.ProfileData != null) {
			ProfileManager.Instance.SaveAsync(false);
		}

		SlotData newSelectedData = m_validModSlots[a_id];
		SelectData(newSelectedData);
    }

	private void HandleOnToggleInfo(bool a_show) {
		if(a_show) {
			SetInfoPanelState(InfoPanelState.ModInfo);
		} else {
			SetInfoPanelState(InfoPanelState.SteamMods);
		}
	}

	/// <summary>
	/// Blocks main selection and clears F2 and F3, restores the save slot held before Display, pops
	/// the menu, then calls the close callback.
	/// </summary>
	private void OnBackPressed(UISelectable a_selectable) {
		UISelection.BlockSelectionByCategory(SelectionCategory.Main);

		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.ClearF2Button();
		navBar.ClearF3Button();

		ProfileManager.Instance.SaveSlot = m_startingSaveSlot;
		ProfileManager.Instance.SetPlayerProfile(ProfileManager.Instance.SaveSlot);

		MenuManager.Instance.Pop(m_menu.Priority);

		if(m_onCloseCallback != null) {
			m_onCloseCallback();
		}
	}
	
	private void ShowCreate(bool a_show) {
		if(a_show) {
			SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
			NavBarButton.Data data = new NavBarButton.Data()
			{
				Action = (UISelectable s) => { Create(); },
				Text = m_createString
			};
			navBar.SetF3Button(data);
		}
		else {
			SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
			navBar.ClearF3Button();
		}
	}
	
	/// <summary>
	/// Pauses selection here; both create-dialog callbacks call RefreshSelection to restore it.
	/// </summary>
	private void Create() {
		PauseSelection();
		UISaveCreateDialog.Instance.NewSlot(m_currentSelectedData.SlotIndex, HandleOnNewSlotClose, HandleOnNewSlotCancel, false, true);
	}

	private void ShowContinue(bool a_show) {
		if(a_show) {
			SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
			NavBarButton.Data data = new NavBarButton.Data()
			{
				Action = (UISelectable s) => { Continue(); },
				Text = m_continueString
			};
			navBar.SetF3Button(data);
		}
		else {
			SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
			navBar.ClearF3Button();
		}
	}
	
	/// <summary>
	/// Unlike OnBackPressed this keeps the newly selected save slot active before handing over to
	/// the play callback.
	/// </summary>
	private void Continue() {
		UISelection.BlockSelectionByCategory(SelectionCategory.Main);
		
		SelectionNavBar nav = UI2D.Instance.PrimaryNavBar;
		nav.ClearF3Button();
		nav.ClearF2Button();

		MenuManager.Instance.Pop(m_menu.Priority);

		if(m_onPlayCallback != null) {
			m_onPlayCallback();
		}
	}
    
    /// <summary>
    /// Runs SelectData again so a slot that now has profile data leaves EmptySlot; a_isModded is
    /// not read.
    /// </summary>
    private void HandleOnNewSlotClose(bool a_isModded)
    {
		SelectData(m_currentSelectedData);
		RefreshSelection();
    }
    
    private void HandleOnNewSlotCancel()
    {
		RefreshSelection();
    }

	/// <summary>
	/// Copies every profile slot into a new list without filtering.
	/// </summary>
	private List<SlotData> GetModSlots() {
		List<SlotData> validSlots = new List<SlotData>();
		foreach(SlotData slot in ProfileManager.Instance.ProfileCollection.Slots) {
			validSlots.Add(slot);
		}
		return validSlots;
	}

	/// <summary>
	/// Returns the first position whose entry equals a_data by ==, or -1 when none does, including
	/// when a_data is null.
	/// </summary>
	private int GetIndexForData(SlotData a_data) {
		for(int i=0; i < m_validModSlots.Count; ++i) {
			SlotData data = m_validModSlots[i];
			if(data == a_data) {
				return i; 
			}
		}
		return -1;
	}

	/// <summary>
	/// Prefers the slot with SlotIndex a_selectedSlot, then the most recently saved slot, then the
	/// lowest SlotIndex; an empty list gives null.
	/// </summary>
	private SlotData GetMostValidSlot(int a_selectedSlot) {
		SlotData valid = null;
		if(a_selectedSlot != -1) {
			valid = m_validModSlots.FirstOrDefault(s => s.SlotIndex == a_selectedSlot);
			if(valid != null) {
				return valid;
			}
		}

		DateTime lastValidTime = DateTime.MinValue;
		foreach(SlotData sd in m_validModSlots) {
			// Strictly later than DateTime.MinValue, so slots with that time never win here and
			// ties keep the first slot.
			if(sd.LastSavedTime > lastValidTime) {
				valid = sd;
				lastValidTime = sd.LastSavedTime;
			}
		}

		if(valid != null) {
			return valid;
		}
		
		// Only reached when no slot has a save time after DateTime.MinValue.
		int lowestValidIndex = Int32.MaxValue;
		foreach(SlotData sd in m_validModSlots) {
			if(sd.SlotIndex < lowestValidIndex) {
				valid = sd;
				lowestValidIndex = sd.SlotIndex;
			}
		}

		if(valid != null) {
			return valid;
		}

		return null;
	}

	#endregion

	#region Debug

	[ContextMenu("Set Menu: Empty Slot")]
	private void DEBUG_SetStateEmpty() {
		SetState(ModDialogState.EmptySlot);
	}

	[ContextMenu("Set Menu: Mod Slot")]
	private void DEBUG_SetStateMod() {
		SetState(ModDialogState.ModSlot);
	}

	[ContextMenu("Set Menu: No Slots ")]
	private void DEBUG_SetStateNoSlots() {
		SetState(ModDialogState.NoSlots);
	}

	[ContextMenu("Set Info: Info ")]
	private void DEBUG_SetInfoStateModInfo() {
		SetInfoPanelState(InfoPanelState.ModInfo);
	}

	[ContextMenu("Set Info: NonSteamMods")]
	private void DEBUG_SetInfoStateNonSteamMods() {
		SetInfoPanelState(InfoPanelState.NonSteamMods);
	}

	[ContextMenu("Set Info: SteamMods ")]
	private void DEBUG_SetInfoStateSteamMods() {
		SetInfoPanelState(InfoPanelState.SteamMods);
	}

    #endregion

}
