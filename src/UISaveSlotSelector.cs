/*
 * Builds and drives the save-slot picker menu. Init creates one container per profile slot, stacks
 * them vertically, links up/down navigation down to a back button and binds saved profile data to
 * them. ChooseSlot stores a callback and pushes the menu, and slot events (new, load, delete, mod)
 * open dialogs or set ProfileManager's SaveSlot. Loading a slot or backing out closes the menu,
 * and the stored callback runs once the hide transition finishes.
 */
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

public class UISaveSlotSelector : MonoBehaviour
{
    [SerializeField] private Menu m_Menu;
    [SerializeField] private UISelectableGroup m_SelectableGroup;
    [SerializeField] private Transform m_ItemContainer;
    [SerializeField] private float m_ItemSpacing = 120.0f;

    [SerializeField] private UISaveSlotContainer m_SaveSlotSelectorPrefab;
    
    [Header("Dialogues")]
    [SerializeField] private Dialogue m_deleteConfirmationPopup;
    [SerializeField] private Dialogue m_modConfirmationPopup;
    [SerializeField] private Dialogue m_modWorkshopConfirmationPopup;

    [SerializeField] private UISelectable m_backButtonSelectable;

    private static UISaveSlotSelector m_Instance;
    private List<UISaveSlotContainer> m_Slots = new List<UISaveSlotContainer>();
    private UISaveSlotContainer m_newGameSelectSlot;
    private Dialogue m_confirmDeleteDialogue;
    private Dialogue m_confirmModDialogue;
    private Dialogue m_modDialog;

    private Dialogue m_cloneOrNewDialog;
    /// <summary>
    /// Set at the end of the first Init; later Init calls only refresh the existing containers
    /// instead of creating them again.
    /// </summary>
    private bool m_initialised;
    private System.Action m_callback;

    private bool m_subscribedToTransition = false;
    
    public static UISaveSlotSelector Instance => m_Instance;

    void Awake()
    {
        m_Instance = this;
    }
    
    void OnDestroy()
    {
        if (m_Instance != null)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// Must run before ChooseSlot, because ChooseSlot hovers m_Slots[0] and ResumeSelection reads
    /// the first entry of Groups.
    /// </summary>
    public void Init()
    {
        m_subscribedToTransition = false;

        if (m_initialised)
        {
            // reset the profile manager (already initialised) so it reloads any new profile info
            ProfileManager.Instance.SaveSlot = -1;
            RefreshSlots();
            return;
        }
        
        // Example with three slots and a spacing of 120: the slots sit at y 0, -120 and -240, and
        // the back button ends up at -360.
        var itemPosition = Vector3.zero;
        for (int i = 0; i < ProfileUtils.MaxSlots; i++)
        {
            var slotItem = ObjectUtils.Instantiate(m_SaveSlotSelectorPrefab, m_ItemContainer, true);
            slotItem.gameObject.name = $"{slotItem.gameObject.name} ({i})";
            m_Slots.Add(slotItem);
            slotItem.Slot = i;
            slotItem.Data = null;

            slotItem.OnNewSave += HandleOnNewSlot;
            slotItem.OnLoadSave += HandleOnSlotLoad;
            slotItem.OnDeleteSave += HandleOnSlotDelete;
            slotItem.OnModSave += HandleOnSlotMod;

            // set local position to data position so the data position changes are saved and local pos can be used for things like scrolling lists and other selection mechanics (such as when using String Sorcery in English mode where item position with Y is used to see if above/below)
            slotItem.transform.localPosition = itemPosition;
            itemPosition.y -= m_ItemSpacing;
        }
        
        m_backButtonSelectable.transform.localPosition = itemPosition;

        // Each stored profile is bound to the container with the same index, so Slots must not
        // hold more entries than MaxSlots; containers past its count keep null data.
        if ( ProfileManager.Instance.ProfileCollection.Slots != null )
        {
            for (int i = 0; i < ProfileManager.Instance.ProfileCollection.Slots.Count; i++)
            {
                m_Slots[i].Data = ProfileManager.Instance.ProfileCollection.Slots[i];
            }
        }

        // slight changes to account for having a 'back' button as the last slot in the selector

        UISaveSlotContainer prevSlot = null;
        // Links each slot's group to its neighbours in both directions; the first slot gets no up
        // link, and the last slot's bottom row is pointed at the back button below.
        for (var i = 0; i < m_Slots.Count; i++)
        {
            var slot = m_Slots[i];
            m_SelectableGroup.Groups.Add(slot.SelectableGroup);
            if (prevSlot != null)
            {
                prevSlot.SelectableGroup.selectOnDown = slot.SelectableGroup;
                slot.SelectableGroup.selectOnUp = prevSlot.SelectableGroup;
            }
            prevSlot = slot;
            
            // Init the selection states for each item
            slot.InitSelection();
        }
        
        m_SelectableGroup.Add(m_backButtonSelectable);
        // prevSlot now holds the last slot, so this needs at least one slot; the back button's up
        // link returns to that slot's main selectable.
        foreach (var selectable in prevSlot.BottomRowSelectables)
        {
            selectable.selectOnDown = m_backButtonSelectable;
        }
        m_backButtonSelectable.selectOnUp = prevSlot.Selectable;

        m_SelectableGroup.SelectAction = OnItemSelected;
        // reset the profile manager (already initialised) so it reloads any new profile info
        ProfileManager.Instance.SaveSlot = -1;
        m_initialised = true;
    }

    public void ChooseSlot(System.Action a_callback, bool a_disableBack = false)
    {
        m_callback = a_callback;
        // With a_disableBack the back button is hidden, so it can't be used to leave the picker
        // without choosing a slot.
        if ( a_disableBack )
        {
            m_backButtonSelectable.gameObject.SetActive(false);
        }
        MenuManager.Instance.Push(m_Menu);
        ResumeSelection();
        UISelection.TryHover(m_Slots[0].Selectable);
    }
    
    private void PauseSelection()
    {
        UISelection.BlockSelection(m_SelectableGroup);
    }

    private void ResumeSelection()
    {
        UISelection.UnlockGroup(m_SelectableGroup);
        // The group is locked only when the first slot's group becomes the active one; if that
        // fails, the group stays unlocked.
        if (UISelection.TrySetGroup(m_SelectableGroup.Groups[0]))
        {
            UISelection.LockGroup(m_SelectableGroup, m_SelectableGroup);
        }
    }

    private void CloseDialog()
    {
        // The handler is added only once; it removes itself after the hide transition, and only
        // Init resets the flag.
        if (!m_subscribedToTransition)
        {
            m_Menu.OnTransitionsComplete = m_Menu.OnTransitionsComplete + OnTransitionComplete;
            m_subscribedToTransition = true;
        }
        
        UISelection.BlockSelection(m_SelectableGroup);
        MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
    }

    private void OnTransitionComplete(Menu a_menu, bool a_showing)
    {
        // Only the hide transition matters here; the callback is cleared after it runs, so it
        // fires at most once.
        if (!a_showing)
        {
            m_Menu.OnTransitionsComplete = m_Menu.OnTransitionsComplete - OnTransitionComplete;
            if (m_callback != null)
            {
                m_callback();
                m_callback = null;
            }
        }
    }

    private void OnItemSelected(UISelectable a_selectable)
    {
        // A selection whose group has no UISaveSlotContainer counts as leaving the picker without
        // a slot.
        var selectorSlot = m_SelectableGroup.Selection.SelectedGroup.GetComponent<UISaveSlotContainer>();
        if (selectorSlot != null)
        {
            selectorSlot.Select(a_selectable);
        }
        else
        {
            // clear out slot if player exits without selecting any
            ProfileManager.Instance.SaveSlot = -1;
            CloseDialog();
        }
    }

    private void HandleOnNewSlot(UISaveSlotContainer a_slot)
    {
        // Input stays paused while the create dialog is open; the close handler and the cancel
        // handler both resume it.
        PauseSelection();
        m_newGameSelectSlot = a_slot;
        UISaveCreateDialog.Instance.NewSlot(a_slot.Slot, HandleOnNewSlotClose, HandleOnNewSlotCancel);
    }

    /// <summary>
    /// Restores the clicked slot's selection first, then resumes input and redraws every slot so
    /// that the new profile shows.
    /// </summary>
    private void HandleOnNewSlotClose(bool a_moddingEnabled)
    {
        // fix the selection for the slot that was clicked on to be loaded.
        // this helps prevent being in a bad selection state
        m_newGameSelectSlot.InitSelection();
        ResumeSelection();
        RefreshSlots();
    }

    private void RefreshSlots()
    {
        foreach (var slot in m_Slots)
        {
            slot.UpdateVisual();
            slot.InitSelection();
        }
    }

    private void HandleOnNewSlotCancel()
    {
        ResumeSelection();
    }

    private void HandleOnSlotLoad(UISaveSlotContainer a_slot)
    {
        // The chosen index is stored before closing, and the effect depends on whether that slot
        // already holds profile data; this needs Slots to have an entry at that index.
        ProfileManager.Instance.SaveSlot = a_slot.Slot;
        if (ProfileManager.Instance.ProfileCollection.Slots[a_slot.Slot].ProfileData != null)
        {
            UIManager.Instance.TriggerEffect("save_slot_load");
        }
        else
        {
            UIManager.Instance.TriggerEffect("save_slot_new");
        }
        CloseDialog();
    }

    private void HandleOnSlotDelete(UISaveSlotContainer a_slot)
    {
        m_confirmDeleteDialogue = Dialogue.Show(m_deleteConfirmationPopup);
        // Option 0 is the confirm choice; the captured slot makes the delete apply to the
        // container that raised the event.
        m_confirmDeleteDialogue.SetOptionAction(0, () => { DeleteSlot(a_slot); });
        UIManager.Instance.TriggerEffect("save_slot_delete");
    }

    private void DeleteSlot(UISaveSlotContainer a_slot)
    {
        a_slot.DeleteSlot();
        
        // re-init the item that was cleared so it has proper selection states
        a_slot.InitSelection();

        m_confirmDeleteDialogue.Close();
        m_confirmDeleteDialogue = null;

        UISelection.TryHover(a_slot.Selectable);
        UIManager.Instance.TriggerEffect("save_slot_delete_confirm");
    }
    
    private void HandleOnSlotMod(UISaveSlotContainer a_slot)
    {
        // With mods present, option 0 clones and then mods, and option 1 mods in place; otherwise
        // a single option opens the mod workshop page.
        if ( ModManager.Instance && ModManager.Instance.Mods.Count > 0 )
        {
            m_confirmModDialogue = Dialogue.Show(m_modConfirmationPopup);
            m_confirmModDialogue.SetOptionAction(0, () =>
            {
                CloneAndModSlot(a_slot);
            });
            m_confirmModDialogue.SetOptionAction(1, () => { ModSlot(a_slot); });
            // Cloning needs a free slot, so option 0 is disabled when GetNumFreeSlots returns 0.
            m_confirmModDialogue.SetOptionEnabled(0, ProfileUtils.GetNumFreeSlots(ProfileManager.Instance.ProfileCollection) > 0);
        }
        else
        {
            m_confirmModDialogue = Dialogue.Show(m_modWorkshopConfirmationPopup);
            m_confirmModDialogue.SetOptionAction(0, () =>
            {
                ShowWorkshop();
            });
        }
        UIManager.Instance.TriggerEffect("save_slot_mod");
    }
    
    private void CloneAndModSlot(UISaveSlotContainer a_slot)
    {
        // CloneSlot returns the index of the copy, and the rest of this method works on that copy
        // rather than on the original.
        var clonedSlotIndex = a_slot.CloneSlot();
        a_slot = m_Slots[clonedSlotIndex];
        a_slot.InitSelection();
        // Repeats Init's wiring for the last slot, so its bottom row still leads down to the back
        // button after InitSelection.
        if ( clonedSlotIndex == m_Slots.Count - 1 )
        {
            // the last slot, meaning the sub-menu's down-selectable will be the back button
            foreach (var selectable in a_slot.BottomRowSelectables)
            {
                selectable.selectOnDown = m_backButtonSelectable;
            }
        }
        ModSlot(a_slot);
    }
    
    private void ModSlot(UISaveSlotContainer a_slot)
    {
        a_slot.ModSlot();
        m_confirmModDialogue.Close();
        m_confirmModDialogue = null;

        UISelection.TryHover(a_slot.Selectable);
        UIManager.Instance.TriggerEffect("save_slot_mod_confirm");
    }
    
    private void ShowWorkshop()
    {
        // Opens the workshop page in an overlay, then closes the dialog and plays the same confirm
        // effect as ModSlot.
        SteamManager.m_instance.ShowURLInOverlay("http://steamcommunity.com/app/STEAM_APP_ID/workshop/");
        m_confirmModDialogue.Close();
        m_confirmModDialogue = null;
        
        UIManager.Instance.TriggerEffect("save_slot_mod_confirm");
    }
}
