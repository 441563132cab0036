using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera;
using Fentera.Data;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class UISaveSlotContainer : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField] private UISaveSlotPercentItem m_percentItemPrefab;

    [Serializable]
    private struct ColourInformation
    {
        public Color DefaultColour;
        public Color SelectedColour;
    }

    [Header("Colours")]
    [SerializeField] private ColourInformation m_defaultColours;
    [SerializeField] private ColourInformation m_modColours;

    [Header("Containers")]
    [SerializeField] private GameObject m_emptySlotContainer;
    [SerializeField] private GameObject m_filledSlotContainer;
    [SerializeField] private GameObject m_emptySlotSelectedContainer;
    [SerializeField] private GameObject m_emptySlotDefaultContainer;

    [Header("Selectables")]
    [SerializeField] private UISelectableGroup m_selectableGroup;
    [SerializeField] private UISelectable m_selectable;
    [SerializeField] private UISelectable m_deleteButtonSelectable_Standalone; // needed since the other selectable is optional, but drawn behind the scroll view
    [SerializeField] private UISelectable m_deleteButtonSelectable_Other;
    [SerializeField] private UISelectable m_modButtonSelectable;

    [Header("Labels")]
    [SerializeField] private UILabel m_SlotNameLabel;
    [SerializeField] private UILabel m_SlotDateLabel;
    [SerializeField] private UILabel m_SubheadingLabel;
    [SerializeField] private UILabel m_PercentLabel;
    [SerializeField] private UILabel m_modsLabel;
    [SerializeField] private UILabel m_emptyDescriptionLabel;
    [SerializeField] private UILabel m_slotNumberLabel;

    [Header("Sprite Objects")]
    [SerializeField] private UISprite m_DefaultSprite;
    [SerializeField] private UISprite m_HighlightSprite;
    [SerializeField] private UISprite m_ChallengeSpriteIcon;
    [SerializeField] private UISprite m_percentCompleteSprite;
    [SerializeField] private UIPanel m_ModPing;

    [Header("Default Sprites")]
    [SerializeField] private string m_MapSpriteName = "gui_pause_forfeit_icon";
    [SerializeField] private string m_EmptySpriteName = "gui_icon_backing";

    [Header("Strings")]
    [SerializeField] private StringLink m_EmptyString;
    [SerializeField] private StringLink m_ChallengeMapString;
    [SerializeField] private StringLink m_emptyModDescription;
    [SerializeField] private StringLink m_emptyDefaultDescription;

    [Header("Transforms")]
    [SerializeField] private Transform m_percentTransform;

    #region Nested Types
    [Serializable]
    public struct SlotDefaults
    {
        public string DefaultMapSprite;
        public StringLink ChallengeMapString;
    }
    #endregion

    private SlotData m_Data;
    private UISaveSlotPercentItem[] m_slotPercentItems;
    private int m_slot = 0;
    private bool m_focused = false;
    private bool m_showRemove = true;

    public string SlotNameDisplay { set { m_SlotNameLabel.text = value; } }
    public string PercentDisplay { set { m_PercentLabel.text = value; m_percentCompleteSprite.gameObject.SetActive(!String.IsNullOrEmpty(value)); } }
    public string SlotDateDisplay { set { m_SlotDateLabel.text = value; } }
    public string SubheadingDisplay { set { m_SubheadingLabel.text = value; } }

    public int Slot
    {
        get { return m_slot; }
        set
        {
            m_slot = value;
            m_slotNumberLabel.text = (m_slot + 1).ToString();
        }
    }
    public SlotData Data
    {
        get { return m_Data; }
        set
        {
            m_Data = value;
            UpdateVisual();
        }
    }

    public bool ShowRemove { set => m_showRemove = value; }

    public event Action<UISaveSlotContainer> OnNewSave;
    public event Action<UISaveSlotContainer> OnLoadSave;
    public event Action<UISaveSlotContainer> OnDeleteSave;
    public event Action<UISaveSlotContainer> OnModSave;

    public UISelectableGroup SelectableGroup => m_selectableGroup;
    public UISelectable Selectable => m_selectable;
    public UISelectable ModSelectable => m_modButtonSelectable;
    public UIButtonColor ModButton => m_modButtonSelectable.GetComponent<UIButtonColor>();

    public IEnumerable<UISelectable> BottomRowSelectables
    {
        get
        {
            yield return Selectable;
            yield return m_deleteButtonSelectable_Other;
        }
    }

    public bool HasData => m_Data != null && m_Data.ProfileData != null;

    private void Awake()
    {
        m_selectableGroup.OnFocus += OnFocus;
    }

    private void OnDestroy()
    {
        m_selectableGroup.OnFocus -= OnFocus;
    }
    public void InitSelection()
    {
        var group = SelectableGroup;

        var selectable = Selectable;
        if (!group.Contains(selectable))
        {
            group.Add(selectable);
        }

        if (HasData && m_showRemove)
        {
            var removeSelectable = m_deleteButtonSelectable_Other;
            if (!group.Contains(removeSelectable))
            {
                group.Add(removeSelectable);
            }

            selectable.selectOnRight = removeSelectable;
            removeSelectable.selectOnLeft = selectable;
        }
        else
        {
            // hide selectable
            var removeSelectable = m_deleteButtonSelectable_Other;
            if (group.Contains(removeSelectable))
            {
                group.Remove(removeSelectable);
            }
            selectable.selectOnRight = null;
        }

        var gameObject = selectable.gameObject;
        gameObject.name = gameObject.name + " " + base.gameObject.name;

        group.DefaultSelectable = selectable;
    }

    private void OnFocus(UISelectableGroup a_group, bool a_focus)
    {
        m_focused = a_focus;

        m_HighlightSprite.gameObject.SetActive(a_focus);

        if (a_focus)
        {
            UIManager.Instance.TriggerEffect("save_slot_hover");
        }

        m_emptySlotSelectedContainer.SetActive(a_focus);
        m_emptySlotDefaultContainer.SetActive(!a_focus);
    }

    private void ClearPercentItems()
    {
        if (m_slotPercentItems == null)
        {
            return;
        }

        foreach (var item in m_slotPercentItems)
        {
            ObjectUtils.Destroy(item.gameObject);
        }
        m_slotPercentItems = null;
    }

    private void SetColours()
    {
        if (HasData && Data.UsesMods)
        {
            m_DefaultSprite.color = m_modColours.DefaultColour;
            m_HighlightSprite.color = m_modColours.SelectedColour;
        }
        else
        {
            m_DefaultSprite.color = m_defaultColours.DefaultColour;
            m_HighlightSprite.color = m_defaultColours.SelectedColour;
        }
    }

    public void UpdateVisual()
    {
        m_filledSlotContainer.SetActive(HasData);
        m_emptySlotContainer.SetActive(!HasData);

        ClearPercentItems();

        SetColours();
        if (!HasData)
        {
            UIUtils.SetLabelText(m_SlotNameLabel, m_EmptyString);
            var emptySlotDescription = m_emptyDefaultDescription;
            emptySlotDescription = m_emptyModDescription;

            UIUtils.SetLabelText(m_emptyDescriptionLabel, emptySlotDescription);
            SlotDateDisplay = string.Empty;
            PercentDisplay = String.Empty;
            m_ChallengeSpriteIcon.spriteName = m_EmptySpriteName;
            m_deleteButtonSelectable_Standalone.gameObject.SetActive(false);
            m_deleteButtonSelectable_Other.gameObject.SetActive(false);
            m_modsLabel.gameObject.SetActive(false);
            m_emptySlotSelectedContainer.SetActive(m_focused);
            m_emptySlotDefaultContainer.SetActive(!m_focused);

            return;
        }

        SetSlotDisplay(m_Data, new SlotDefaults { DefaultMapSprite = m_MapSpriteName, ChallengeMapString = m_ChallengeMapString }, m_ChallengeSpriteIcon, m_SlotNameLabel, m_PercentLabel, m_SubheadingLabel, m_SlotDateLabel);
        DrawAddonProgress(m_Data, ref m_slotPercentItems, m_percentItemPrefab, m_percentTransform);
        
        m_deleteButtonSelectable_Other.gameObject.SetActive(m_showRemove);

        if (m_Data.UsesMods)
        {
            m_modsLabel.gameObject.SetActive(true);
        }
        else
        {
            m_modsLabel.gameObject.SetActive(false);
        }
    }

    public void Select(UISelectable a_selectable)
    {
        if (a_selectable == m_selectable)
        {
            if (HasData)
            {
                OnLoadSave?.Invoke(this);
            }
            else
            {
                OnNewSave?.Invoke(this);
            }
        }
        else if (a_selectable == m_deleteButtonSelectable_Other)
        {
            OnDeleteSave?.Invoke(this);
        }
        else if (a_selectable == ModSelectable)
        {
            OnModSave?.Invoke(this);
        }
    }

    public void DeleteSlot()
    {
        Data = ProfileUtils.ClearDataInSlot(ProfileManager.Instance.ProfileCollection, m_Data.SlotIndex);
        ProfileManager.Instance.SaveAsync(false);

        SlotNameDisplay = string.Empty;
        PercentDisplay = string.Empty;
        SlotDateDisplay = string.Empty;
        SubheadingDisplay = string.Empty;

        UpdateVisual();
    }

    /// Returns the slot the cloned data is being saved to
    public int CloneSlot()
    {
        var data = ProfileUtils.CloneDataInSlot(ProfileManager.Instance.ProfileCollection, m_Data.SlotIndex);
        return data.SlotIndex;
    }

    public void ModSlot()
    {
        Data = ProfileUtils.ModDataInSlot(ProfileManager.Instance.ProfileCollection, m_Data.SlotIndex);
        ProfileManager.Instance.SaveAsync(false);
        UpdateVisual();
    }

    public static void SetSlotDisplay(SlotData a_slotData, SlotDefaults a_defaults, UISprite a_challengeSprite, UILabel a_nameLabel, UILabel a_percentLabel, UILabel a_subheadingLabel, UILabel a_lastSavedTimeLabel)
    {
        if (a_slotData.ProfileData != null)
        {
            if (!String.IsNullOrEmpty(a_slotData.CurrentChallengeId))
            {
                // try to get card
                var challengeCard = ChallengeManager.Instance.ChallengeCardPrefabs.FirstOrDefault(c => c.CardData.Id == a_slotData.CurrentChallengeId);
                if (challengeCard == null)
                {
                    // get card from in-level id
                    var cardManager = CardManager.Instance;
                    if (cardManager != null)
                    {
                        var card = cardManager.GetCardById(a_slotData.CurrentChallengeId);
                        if (card != null)
                        {
                            challengeCard = card as ChallengeCard;
                        }
                    }
                }

                if (challengeCard != null)
                {
                    a_challengeSprite.spriteName = challengeCard.ChallengePrefab.SpriteName;

                    var name = challengeCard.Title.GetValue(challengeCard.StringLibrary);
                    a_nameLabel.text = name;
                    a_percentLabel.text = a_slotData.SlotName;

                    if (a_subheadingLabel != null)
                    {
                        a_subheadingLabel.text = challengeCard.PlatformPresence.String.GetValue(challengeCard.StringLibrary);
                    }
                }
                else
                {
                    a_challengeSprite.spriteName = String.IsNullOrEmpty(a_slotData.CurrentChallengeIcon) ? a_defaults.DefaultMapSprite : a_slotData.CurrentChallengeIcon;
                    if (!String.IsNullOrEmpty(a_slotData.CurrentChallengeTranslatedName) && LanguageManager.Instance.CurrentLanguage == a_slotData.CurrentLanguageId)
                        a_nameLabel.text = a_slotData.CurrentChallengeTranslatedName;
                    else
                        UIUtils.SetLabelText(a_nameLabel, a_defaults.ChallengeMapString);
                    a_percentLabel.text = a_slotData.SlotName;
                }
            }
            else
            {
                a_challengeSprite.spriteName = a_defaults.DefaultMapSprite;

                a_percentLabel.text = a_slotData.SlotName;

                UIUtils.SetLabelText(a_nameLabel, a_defaults.ChallengeMapString);
            }

            var localTime = a_slotData.LastSavedTime.ToLocalTime();
            a_lastSavedTimeLabel.text = localTime.ToShortDateString() + " " + localTime.ToShortTimeString();
        }
    }

    public static void DrawAddonProgress(SlotData a_slotData, ref UISaveSlotPercentItem[] a_slotPercentArray, UISaveSlotPercentItem a_percentItemPrefab, Transform a_percentTransform)
    {
        if (a_slotPercentArray != null)
        {
            foreach (UISaveSlotPercentItem slotPercentItem in a_slotPercentArray)
            {
                if (slotPercentItem != null)
                {
                    ObjectUtils.Destroy(slotPercentItem.gameObject);
                }
            }
        }

        if (a_slotData.AddonProgress.Count > 0)
        {
            int uiItemCount = a_slotData.AddonProgress.Count;
            Vector3 localPosition = Vector3.zero;
            a_slotPercentArray = new UISaveSlotPercentItem[uiItemCount];
            for (int i = 0; i < uiItemCount; i++)
            {
                UISaveSlotPercentItem slotPercentItem = ObjectUtils.Instantiate(a_percentItemPrefab, a_percentTransform);
                slotPercentItem.transform.localPosition = localPosition;
                localPosition.x += 110;
                a_slotPercentArray[i] = slotPercentItem;

                // Setup data here.
                AddonData data = a_slotData.AddonProgress[i];
                slotPercentItem.Set(data.AddonProgress, data.AddonIcon);
            }
        }
    }
}
