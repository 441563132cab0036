using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class UISaveCreateDialog : MonoBehaviour
{

    [Header("Menu")]
    [SerializeField] private Menu m_menu;

    [Header("Dialogs")]
    [SerializeField] private Dialogue m_modDialogPrefab;
    [SerializeField] private Dialogue m_cloneOrNewDialogPrefab;

    [Header("References")]
    [SerializeField] private Transform m_contentContainer;
    [SerializeField] private Transform m_itemTransform;

    [Header("Transitions")]
    [SerializeField] private Transition m_slotSelectDialogTransition;

    [Header("Prefabs")]
    [SerializeField] private UISaveSlotContainer m_itemPrefab;

    [Header("Positioning")]
    [SerializeField] private float m_itemSpacing = 55f;

    private static UISaveCreateDialog m_instance;
    private Dialogue m_modDialog;
    private Dialogue m_cloneOrNewDialog;

    private Action<bool> m_onClose;
    private Action m_onCancel;

    private int m_selectedSlotIndex;

    private bool m_enableModding;
    private bool m_displayModChoice;

    //Slot Cloning
    private List<Fentera.Data.SlotData> m_cloneableSlots;
    private List<UISaveSlotContainer> m_items;

    //Control Flags
    private bool m_modChoiceMade;
    private bool m_cloneChoiceMade;

    public static UISaveCreateDialog Instance => m_instance;
    public UISelectableGroup SelectableGroup => GetComponent<UISelectableGroup>();

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void NewSlot(int a_selectedSlotIndex, Action<bool> a_onClose, Action a_onCancel, bool a_displayModChoice = true, bool a_modsEnabledByDefault = false)
    {
        m_slotSelectDialogTransition.SetAutoHide(false);

        m_onClose = a_onClose;
        m_onCancel = a_onCancel;
        m_selectedSlotIndex = a_selectedSlotIndex;
        m_cloneableSlots = GetCloneableSlots();
        m_enableModding = a_modsEnabledByDefault;

        m_displayModChoice = a_displayModChoice;

        MenuManager.Instance.Push(m_menu);

        DisplayNewSlotChoice();
    }

    private void CloseDialog()
    {
        UISelection.BlockSelectionByCategory(SelectionCategory.Main);
        m_menu.OnTransitionsComplete += OnTransitionComplete;
        MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
    }

    private void OnTransitionComplete(Menu a_menu, bool a_show)
    {
        if (!a_show)
        {
            m_menu.OnTransitionsComplete -= OnTransitionComplete;
            if (m_selectedSlotIndex != -1)
            {
                m_onClose?.Invoke(m_enableModding);
            }
            else
            {
                m_onCancel?.Invoke();
            }

            m_onClose = null;
            m_onCancel = null;
        }
    }

    private void DisplayNewSlotChoice()
    {
        m_cloneChoiceMade = false;
        m_modChoiceMade = false;

        if (!m_displayModChoice)
        {
            m_modChoiceMade = true;
        }

        DisplayNextChoice();
    }

    private void DisplayNextChoice()
    {
        if (!m_cloneChoiceMade)
        {
            DisplayCloneChoice();
        }
        else if (!m_modChoiceMade)
        {
            DisplayModChoice();
        }
        else
        {
            if (m_enableModding)
            {
                ProfileUtils.ModDataInSlot(ProfileManager.Instance.ProfileCollection, m_selectedSlotIndex);
            }
            CloseDialog();
        }
    }

    private void OnChoiceCancelled()
    {
        if (m_modDialog != null)
        {
            m_modDialog.Close();
        }

        if (m_cloneOrNewDialog != null)
        {
            m_cloneOrNewDialog.Close();
        }

        ProfileUtils.ClearDataInSlot(ProfileManager.Instance.ProfileCollection, m_selectedSlotIndex);
        m_selectedSlotIndex = -1;
        CloseDialog();
    }

    private void DisplayCloneChoice()
    {
        m_cloneOrNewDialog = Dialogue.Show(m_cloneOrNewDialogPrefab);

        bool cloneOptionEnabled = GetCloneableSlots().Count > 0;
        m_cloneOrNewDialog.SetOptionEnabled(DialogueType.OptionsThree.FirstOption, cloneOptionEnabled);

        m_cloneOrNewDialog.SetOptionAction(DialogueType.OptionsThree.FirstOption, () =>
        {
            ResolveCloneChoice(true);
        });

        m_cloneOrNewDialog.SetOptionAction(DialogueType.OptionsThree.SecondOption, () =>
        {
            ResolveCloneChoice(false);
        });

        m_cloneOrNewDialog.SetOptionAction(DialogueType.OptionsThree.ThirdOption, OnChoiceCancelled);
    }

    private void ResolveCloneChoice(bool a_clone)
    {
        if (m_cloneOrNewDialog != null)
        {
            m_cloneOrNewDialog.Close();
        }

        m_cloneChoiceMade = true;

        if (a_clone)
        {
            DisplayCloneDialog();
        }
        else
        {
            var profileData = ProfileUtils.New();
            ProfileUtils.WriteProfileToSlot(profileData, ProfileManager.Instance.ProfileCollection, m_selectedSlotIndex);
            DisplayNextChoice();
        }
    }

    private void DisplayModChoice()
    {
        m_modDialog = Dialogue.Show(m_modDialogPrefab);
        m_modDialog.SetOptionAction(DialogueType.OptionsThree.FirstOption, () =>
        {
            ResolveModChoice(true);
        });

        m_modDialog.SetOptionAction(DialogueType.OptionsThree.SecondOption, () =>
        {
            ResolveModChoice(false);
        });

        m_modDialog.SetOptionAction(DialogueType.OptionsThree.ThirdOption, OnChoiceCancelled);
    }

    private void ResolveModChoice(bool a_enableModding)
    {
        if (m_modDialog != null)
        {
            m_modDialog.Close();
        }

        m_modChoiceMade = true;
        m_enableModding = a_enableModding;
        DisplayNextChoice();
    }

    private void DisplayCloneDialog()
    {
        CreateSlots();

        if (m_items != null && m_items.Count > 0)
        {
            // Must unlock then lock here otherwise when used via keyboard/controller, 
            // the selection doesn't stop immediately at the first selectable item where the highlight is hidden,
            // allowing selection to continue into the rest of child selectables and down to the back button.
            UISelection.UnlockGroup(SelectableGroup);
            bool success = UISelection.TrySetGroup(m_items[0].SelectableGroup);

            if (success)
            {
                UISelection.LockGroup(SelectableGroup, SelectableGroup);
            }
        }
        else // if there are no available slots, need to set selection to back button
        {
            UISelection.UnlockGroup(SelectableGroup);
            bool success = UISelection.TrySetGroup(SelectableGroup);

            if (success)
            {
                UISelection.LockGroup(SelectableGroup, SelectableGroup);
            }
        }

        m_slotSelectDialogTransition.SetAutoShow();
    }

    private List<Fentera.Data.SlotData> GetCloneableSlots()
    {
        //return a list of non-Modded profiles on the user device
        var profileCollection = ProfileManager.Instance.ProfileCollection;
        var cloneableSlots = new List<Fentera.Data.SlotData>();
        foreach (var slotData in profileCollection.Slots)
        {
            if (slotData != null && slotData.ProfileData != null && !slotData.UsesMods && m_selectedSlotIndex != slotData.SlotIndex)
            {
                cloneableSlots.Add(slotData);
            }
        }
        return cloneableSlots;
    }

    private void ClearSlots()
    {
        if (m_items != null)
        {
            for (var i = 0; i < m_items.Count; i++)
            {
                var currentItem = m_items[i];
                SelectableGroup.Groups.Remove(currentItem.SelectableGroup);
                ObjectUtils.Destroy(currentItem.gameObject);
            }

            SelectableGroup.DefaultSelectable = null;
            m_items.Clear();
        }
    }

    private void CreateSlots()
    {
        ClearSlots();

        m_items = new List<UISaveSlotContainer>();
        Vector3 pos = Vector3.zero;
        pos.y = -m_itemSpacing / 2;

        foreach (var slotData in m_cloneableSlots)
        {
            var item = ObjectUtils.Instantiate(m_itemPrefab, m_itemTransform);

            m_items.Add(item);

            item.transform.localPosition = pos;
            pos.y -= m_itemSpacing;

            item.Slot = slotData.SlotIndex;
            item.ShowRemove = false;
            item.Data = slotData;
        }

        UISaveSlotContainer last = null;

        for (var i = 0; i < m_items.Count; i++)
        {
            var current = m_items[i];
            SelectableGroup.Groups.Add(current.SelectableGroup);

            if (last != null)
            {
                last.SelectableGroup.selectOnDown = current.SelectableGroup;
                current.SelectableGroup.selectOnUp = last.SelectableGroup;
            }

            last = current;
            current.InitSelection();
        }

        SelectableGroup.SelectAction = OnItemSelected;

        m_contentContainer.transform.localPosition = new Vector3(0, Mathf.Abs(pos.y) / 2f, 0);
    }

    private void OnItemSelected(UISelectable a_selectable)
    {
        m_slotSelectDialogTransition.SetAutoHide(false);

        var item = SelectableGroup.Selection.SelectedGroup.GetComponent<UISaveSlotContainer>();
        if (item != null)
        {
            CloneSlot(item.Data);
        }
    }

    private void CloneSlot(Fentera.Data.SlotData a_data)
    {
        ProfileUtils.CloneDataInSlot(ProfileManager.Instance.ProfileCollection, a_data.SlotIndex, m_selectedSlotIndex);
        DisplayNextChoice();
    }
}
