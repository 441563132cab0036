/*
 * Builds and runs the add-on content menu: a scrolling list of items made from available addon
 * sets and extra feed entries, plus a right-hand panel that describes the current item and offers
 * a claim or buy button. Open runs Init only the first time, pushes the menu and marks every item
 * seen. Once menu transitions finish, it selects the first item and locks selection to the group.
 * While the menu is open it listens for addon updates to refresh banners and the panel. Close
 * removes those listeners, blocks selection, pops the menu and runs the callback passed to Open,
 * and SetPanel is the one place that records the current item and restyles the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddonContentUI : MonoBehaviour
{
	/// <summary>
	/// Non-addon entries that are added after the addon sets; only those available on the current
	/// platform become list items.
	/// </summary>
	[Header("Data")]
	[SerializeField] private ContentFeedData[] m_extraContentFeedItems = null;

	[Header("Elements")]
	[SerializeField] private Menu m_menu = null;
	[SerializeField] private UISelectableGroup m_selectableGroup = null;
	[SerializeField] private AddonContentUIItem m_addonContentUIItemPrefab = null;
	[SerializeField] private SimpleBrowser m_browser = null;
	[SerializeField] private UILabel m_contentHeader = null;
	[SerializeField] private UILabel m_contentDescription = null;
	[SerializeField] private UILabel m_contentContentsDescription = null;
	[SerializeField] private UISelectable m_claimButtonSelectable = null;
	[SerializeField] private UILabel m_claimButtonLabel = null;
	[SerializeField] private UISelectable m_backButtonSelectable = null;
	[SerializeField] private GameObject m_rightPanelClaim = null;
	[SerializeField] private Transition m_contentsSection = null;
	[SerializeField] private UIPanel m_leftPanel = null;
	[SerializeField] private UISprite m_rightPanelBG = null;

	[Header("Button States")]
	[SerializeField] private StringLink m_defaultClaimText = null;
	[SerializeField] private StringLink m_defaultPaidText = null;

	/// <summary>
	/// Built once by Init and kept across opens, sorted unseen-first, so index 0 is the default
	/// selection.
	/// </summary>
	private List<AddonContentUIItem> m_addonContentItems = null;
	private bool m_initialised = false;
	/// <summary>
	/// Assigned only inside SetPanel; stays null when Init finds no items.
	/// </summary>
	private AddonContentUIItem m_currentItem = null;
	/// <summary>
	/// Kept so that a new background colour tween can destroy the running one before it starts.
	/// </summary>
	private GoTween m_BGColourTween = null;

	public event Action m_onCloseCallback = null;
	public Menu Menu { get { return m_menu;} }

	/// <summary>
	/// The callback is assigned with =, so each Open replaces the previous one. InitRightPanel runs
	/// before Init so the claim button and claimed marker start hidden on every open.
	/// </summary>
	public void Open(Action a_callback)
	{
		m_onCloseCallback = a_callback;
		InitRightPanel();
		if (!m_initialised)
		{
			Init();
		}
		MenuManager.Instance.Push(Menu);

		// Runs after Init has sorted the list, so this open still orders items by their earlier
		// seen state.
		MarkAllAsSeen();
		StartCoroutine(OpenContentUI());
		// Close deregisters these events and removes this handler, so each Open is paired with one
		// Close.
		AddonManager.Instance.RegisterAddonEvents();
		AddonManager.Instance.OnAddonsUpdated += AddonManager_OnAddonsUpdated;
	}

	/// <summary>
	/// Resets the current item to the top of the list on every open. It then waits until the menu
	/// manager stops transitioning before it hands selection to the group, and locks the group only
	/// when TrySetGroup reports success.
	/// </summary>
	private IEnumerator OpenContentUI()
	{
		if(m_addonContentItems.Count > 0)
		{
			SetCurrentItem(m_addonContentItems[0]);
		}

		// Covers an empty list, where no item was ever made current.
		if(m_currentItem != null)
		{
			SetPanel(m_currentItem);
		}

		while (MenuManager.Instance.IsTransitioning)
		{
			yield return null;
		}

		UISelection.UnlockGroup(m_selectableGroup);
		if (UISelection.TrySetGroup(m_selectableGroup, false))
		{
			UISelection.LockGroup(m_selectableGroup);
		}
	}

	/// <summary>
	/// Unsubscribes before popping, so addon updates stop reaching this screen once it closes.
	/// </summary>
	public void Close()
	{
		AddonManager.Instance.DeregisterAddonEvents();
		AddonManager.Instance.OnAddonsUpdated -= AddonManager_OnAddonsUpdated;
		UISelection.BlockSelection(m_selectableGroup);

		MenuManager.Instance.Pop(Menu.Priority);

		if(m_onCloseCallback != null)
		{
			m_onCloseCallback();
		}
	}

	/// <summary>
	/// Creates one item for each shown addon set, then one for each platform-available extra entry,
	/// all parented under the browser's content transform. The browser is repositioned only after
	/// the list is sorted and renamed.
	/// </summary>
	public void Init()
	{
		m_addonContentItems = new List<AddonContentUIItem>();

		InitRightPanel();
		
		var addons = AddonManager.GetAvailableAddons(true);
		foreach(AddonSet addon in addons)
		{
			// Free and Paid sets always pass this filter; Auto sets pass only when flagged for
			// display. HasUnseenAddons applies the same filter.
			if(addon.AddonSetType != AddonSet.AddonType.Auto ||
				(addon.AddonSetType == AddonSet.AddonType.Auto && addon.DisplayAutoInContentUI))
			{
				AddonContentUIItem newItem = Instantiate<AddonContentUIItem>(m_addonContentUIItemPrefab, m_browser.ContentTransform);
				newItem.Init(addon);
				m_addonContentItems.Add(newItem);
			}
		}

		foreach(ContentFeedData extraContent in m_extraContentFeedItems)
		{
			if(extraContent.IsAvailableOnPlatform)
			{
				var newItem = Instantiate(m_addonContentUIItemPrefab, m_browser.ContentTransform);
				newItem.Init(extraContent);
				m_addonContentItems.Add(newItem);
			}
		}

		// bool.CompareTo puts false before true, so unseen items come first, and within each group
		// a higher Order comes first. Example: unseen orders 1 and 5 plus a seen order 9 sort as
		// 5, 1, 9.
		m_addonContentItems.Sort((AddonContentUIItem a, AddonContentUIItem b) =>
		{
			int seenComparison = a.IsSeen().CompareTo(b.IsSeen());
			if(seenComparison == 0)
			{
				return b.Order.CompareTo(a.Order);
			}
			return seenComparison;
		});

		for(int i = 0; i < m_addonContentItems.Count; i++)
		{
			// Prefixes the sorted index as three digits (000_, 001_, and so on), which gives the
			// objects names that sort in the same order as the list.
			m_addonContentItems[i].name = i.ToString("000") + "_" + m_addonContentItems[i].name;
		}
		
		InitSelection();
		m_browser.Reposition();
		m_initialised = true;
	}

	/// <summary>
	/// Chains the list vertically: each item points up and down to its neighbours, the back
	/// button's down leads to the first item, and its up leads to the last item. The first item has
	/// no up link and the last item has no down link.
	/// </summary>
	void InitSelection()
	{
		// With no items nothing is registered, including the handlers for the back and claim
		// buttons.
		if(m_addonContentItems.Count == 0)
		{
			return;
		}

		m_selectableGroup.Add(m_backButtonSelectable);

		AddonContentUIItem previousItem = m_addonContentItems[0];
		m_selectableGroup.Add(previousItem.Selectable);
		previousItem.Selectable.OnHoverEvent += OnItemHovered;
		previousItem.Selectable.OnSelectEvent += OnItemSelected;
		previousItem.Selectable.OnCancelEvent += OnItemCancel;
		previousItem.Selectable.OnNavigateEvent += OnItemNavigate;

		m_backButtonSelectable.OnSelectEvent += OnBackSelected;
		m_backButtonSelectable.selectOnDown = previousItem.Selectable;

		for (int i = 1; i < m_addonContentItems.Count;i++)
		{
			AddonContentUIItem currentItem = m_addonContentItems[i];
			
			m_selectableGroup.Add(currentItem.Selectable);
			currentItem.Selectable.OnHoverEvent += OnItemHovered;
			currentItem.Selectable.OnSelectEvent += OnItemSelected;
			currentItem.Selectable.OnCancelEvent += OnItemCancel;
			currentItem.Selectable.OnNavigateEvent += OnItemNavigate;

			previousItem.Selectable.selectOnDown = currentItem.Selectable;
			currentItem.Selectable.selectOnUp = previousItem.Selectable;

			previousItem = currentItem;
		}

		m_claimButtonSelectable.OnSelectEvent += OnClaimItem;
		m_claimButtonSelectable.OnCancelEvent += OnClaimBack;
		m_claimButtonSelectable.OnNavigateEvent += OnClaimNavigate;
		m_selectableGroup.Add(m_claimButtonSelectable);

		m_backButtonSelectable.selectOnUp = previousItem.Selectable;
		m_selectableGroup.DefaultSelectable = m_addonContentItems[0].Selectable;
	}

	/// <summary>
	/// Refreshes every item's state and redraws the panel. If the current item is a paid addon that
	/// the profile still lists as new and unseen, it blocks list selection and opens the
	/// pre-purchase splash; the last argument tells the splash whether more than one such addon is
	/// waiting.
	/// </summary>
	void AddonManager_OnAddonsUpdated()
	{
		foreach(var addonUIItem in m_addonContentItems)
		{
			addonUIItem.Refresh();
		}

		SetPanel(m_currentItem);

		if(m_currentItem.AddonSet != null)
		{
			var unseenPaidAddons = AddonManager.GetNewUnseenPaidAddons(ProfileManager.Instance.ProfileCollection);
			if(unseenPaidAddons.Contains(m_currentItem.AddonSet))
			{
				UISelection.BlockSelection(m_selectableGroup);
				MenuManager.Instance.AddonPrePurchase.Open(OnReturnFromSplash, m_currentItem.AddonSet, unseenPaidAddons.Count > 1);
			}
		}
	}

	/// <summary>
	/// Return path from the splash: restores the group and puts hover back on the item that opened
	/// it.
	/// </summary>
	void OnReturnFromSplash()
	{
		UISelection.UnlockGroup(m_selectableGroup);
		if(UISelection.TrySetGroup(m_selectableGroup, false))
		{
			UISelection.TryHover(m_currentItem.Selectable);
			UISelection.LockGroup(m_selectableGroup);
		}
	}

	/// <summary>
	/// With a controller, hovering alone changes the current item and the panel. With other
	/// devices, hovering only animates the item, passing whether it is already current so that it
	/// keeps its selected look.
	/// </summary>
	void OnItemHovered(UISelectable a_selectable, bool a_isOver)
	{
		AddonContentUIItem contentUIItem = a_selectable.GetComponent<AddonContentUIItem>();
		if(Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller)
		{
			SetCurrentItem(contentUIItem.GetComponent<AddonContentUIItem>());
		}
		else
		{
			contentUIItem.OnItemHovered(a_isOver, contentUIItem == m_currentItem);
		}
	}

	/// <summary>
	/// With a controller, selecting the item that is already current moves hover to the claim
	/// button. With other devices, selecting an item makes it current.
	/// </summary>
	void OnItemSelected(UISelectable a_selectable)
	{
		AddonContentUIItem contentUIItem = a_selectable.GetComponent<AddonContentUIItem>();
		if(Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller)
		{
			if(contentUIItem == m_currentItem)
			{
				UISelection.TryHover(m_claimButtonSelectable);
			}
		}
		else
		{
			SetCurrentItem(contentUIItem);
		}
	}

	/// <summary>
	/// Moves the selected look from the old item to the new one and redraws the panel; choosing the
	/// current item again does nothing.
	/// </summary>
	void SetCurrentItem(AddonContentUIItem a_newItem)
	{
		if(a_newItem == m_currentItem)
		{
			return;
		}

		if(m_currentItem != null && m_currentItem != a_newItem)
		{
			m_currentItem.OnItemHovered(false, false);
		}
		a_newItem.OnItemHovered(true, true);
		SetPanel(a_newItem);
	}

	void OnItemCancel(UISelectable a_selectable)
	{
		Close();
	}

	void OnBackSelected(UISelectable a_selectable)
	{
		Close();
	}

	void OnItemNavigate(InputButton a_inputButton)
	{

	}

	/// <summary>
	/// Hides the claim button and the claimed marker and sets the contents section to auto-hide;
	/// SetPanel shows again whatever the current item needs.
	/// </summary>
	void InitRightPanel()
	{
		m_contentsSection.SetAutoHide(true);
		m_claimButtonSelectable.gameObject.SetActive(false);
		m_rightPanelClaim.SetActive(false);
	}

	void SetPanel(AddonContentUIItem a_item)
	{
		m_currentItem = a_item;

		// Destroying the old tween before starting the new 0.3 s colour tween keeps two tweens
		// from writing the sprite colour at once.
		if(m_BGColourTween != null)
		{
			m_BGColourTween.destroy();
		}
		m_BGColourTween = Go.to(m_rightPanelBG, 0.3f, new GoTweenConfig().colorProp ("color", a_item.BGColour, false));

		UIUtils.SetLabelText(m_contentHeader, m_currentItem.Title, m_currentItem.StringLibrary);
		UIUtils.SetLabelText(m_contentDescription, m_currentItem.Description, m_currentItem.StringLibrary);
		UIUtils.SetLabelText(m_contentContentsDescription, m_currentItem.ContentsDescription, m_currentItem.StringLibrary);

		// The contents block is hidden when the item has no contents text or that text has no key;
		// otherwise it is shown.
		if(m_currentItem.ContentsDescription == null || !m_currentItem.ContentsDescription.HasKey)
		{
			m_contentsSection.SetAutoHide(false);
		}
		else
		{
			m_contentsSection.SetAutoShow();
		}
		// Claimed shows the claimed marker, Free or Paid shows a selectable button, and any other
		// state hides both.
		m_rightPanelClaim.gameObject.SetActive(a_item.State == ContentFeedData.ContentState.Claimed);
		m_claimButtonSelectable.gameObject.SetActive(a_item.State == ContentFeedData.ContentState.Free || a_item.State == ContentFeedData.ContentState.Paid);
		m_claimButtonSelectable.IsSelectable = a_item.State == ContentFeedData.ContentState.Free || a_item.State == ContentFeedData.ContentState.Paid;
		SetClaimButtonText(a_item);
	}

	/// <summary>
	/// Other states leave the label unchanged, and SetPanel hides the button for them.
	/// </summary>
	void SetClaimButtonText(AddonContentUIItem a_item)
	{
		if(a_item.State == ContentFeedData.ContentState.Free)
		{
			UIUtils.SetLabelText(m_claimButtonLabel, m_defaultClaimText);
		}
		else if(a_item.State == ContentFeedData.ContentState.Paid)
		{
			UIUtils.SetLabelText(m_claimButtonLabel, m_defaultPaidText);
		}
	}

	/// <summary>
	/// A free item is claimed in place and the panel follows the item's new state; if activation
	/// fails the state stays Free and the button stays selectable. A paid addon set opens the store
	/// and hover returns to the item, while a paid generic entry has no action here.
	/// </summary>
	void OnClaimItem(UISelectable a_selectable)
	{
		if(m_currentItem.State == ContentFeedData.ContentState.Free)
		{
			m_currentItem.ClaimItem();
			m_rightPanelClaim.gameObject.SetActive(m_currentItem.State == ContentFeedData.ContentState.Claimed);
			m_claimButtonSelectable.IsSelectable = m_currentItem.State == ContentFeedData.ContentState.Free;
			OnClaimBack(a_selectable);
		}
		else if(m_currentItem.State == ContentFeedData.ContentState.Paid)
		{
			var addonSet = m_currentItem.AddonSet;
			if(addonSet != null)
			{
				AddonManager.OpenStoreForAddon(addonSet);
				UISelection.TryHover(m_currentItem.Selectable);
			}
		}
	}

	/// <summary>
	/// Moves hover from the claim button back to the current item.
	/// </summary>
	void OnClaimBack(UISelectable a_selectable)
	{
		UISelection.TryHover(m_currentItem.Selectable);
	}

	void OnClaimNavigate(InputButton a_inputButton)
	{

	}

	/// <summary>
	/// Returns the locked paid addon with the lowest Order, or null when there is none. This sort
	/// is ascending, while the list sort in Init is descending.
	/// </summary>
	public AddonSet GetFeaturedAddon()
	{
		var addons = new List<AddonSet>();

		foreach(var addon in AddonManager.GetAvailableAddons(true))
		{
			if(addon.AddonSetType == AddonSet.AddonType.Paid && !addon.IsUnlocked)
			{
				addons.Add(addon);
			}
		}

		if(addons.Count > 0)
		{
			addons.Sort((AddonSet a, AddonSet b) => 
			{
				return a.Order.CompareTo(b.Order);
			});

			return addons[0];
		}

		return null;
	}

	/// <summary>
	/// Reads the saved seen flags directly, without needing Init, using the same filters as Init
	/// and the same name plus _seen key as AddonContentUIItem. It returns true at the first stored
	/// 0.
	/// </summary>
	public bool HasUnseenAddons()
	{
		var savedData = ProfileManager.Instance.ProfileCollection.GlobalKeyData;
		var addons = AddonManager.GetAvailableAddons(true);
		foreach(var addon in addons)
		{
			if(addon.AddonSetType != AddonSet.AddonType.Auto ||
				(addon.AddonSetType == AddonSet.AddonType.Auto && addon.DisplayAutoInContentUI))
			{
				var hasBeenSeen = savedData.GetInt(addon.name + "_seen");
				if(hasBeenSeen == 0)
				{
					return true;
				}
			}
		}

		foreach(ContentFeedData extraContent in m_extraContentFeedItems)
		{
			if(extraContent.IsAvailableOnPlatform)
			{
				var hasBeenSeen = savedData.GetInt(extraContent.name + "_seen");
				if(hasBeenSeen == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Relies on the item list that Init builds; Open calls this only after Init has run.
	/// </summary>
	public void MarkAllAsSeen()
	{
		foreach(var addon in m_addonContentItems)
		{
			addon.MarkAsSeen();
		}
	}
}
